/*
 * Holds a DataTable in a plain page field, so it lasts only for one request.
 */
using System;
using System.Collections;
using System.Data;

namespace time.track.portal.Canteen
{
    public partial class CanteenMenuCreateEdit
    {
        private DataTable dtCanteenMenuCreateEdit;
    }
}
