/*
 * Keeps the page's working data in session state so it persists across postbacks: three
 * DataTables, an ArrayList and a string, each under its own key. A page that uses the same key
 * name reads and overwrites the same value.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.portal
{
    public partial class CanteenMenuBuild
    {
        /// <summary>
        /// Each getter returns null until its setter has run in the current session.
        /// </summary>
        protected DataTable dtCanteenMenuBuild
        {
            get { return (DataTable)Session["dtCanteenMenuBuild"]; }
            set { Session["dtCanteenMenuBuild"] = value; }
        }
        protected DataTable dtCanteenPlates
        {
            get { return (DataTable)Session["dtCanteenPlates"]; }
            set { Session["dtCanteenPlates"] = value; }
        }
        protected DataTable dtWeeks
        {
            get { return (DataTable)Session["dtWeeks"]; }
            set { Session["dtWeeks"] = value; }
        }
        protected ArrayList weeks
        {
            get { return (ArrayList)Session["weeks"]; }
            set { Session["weeks"] = value; }
        }
        protected string idsCanteenMenuPlates
        {
            get { return (string)Session["idsCanteenMenuPlates"]; }
            set { Session["idsCanteenMenuPlates"] = value; }
        }
    }
}
