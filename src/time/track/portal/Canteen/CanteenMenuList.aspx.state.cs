/*
 * Stores a DataTable in session state under a fixed key, so it persists across requests of one
 * session.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.portal.Canteen
{
    public partial class CanteenMenuList
    {
        protected DataTable dtCanteenMenu
        {
            get { return (DataTable)Session["dtCanteenMenu"]; }
            set { Session["dtCanteenMenu"] = value; }
        }
    }
}
