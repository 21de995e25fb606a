using System;
using System.Collections;
using System.Data;

namespace time.track.portal
{
    public partial class TaskManagement_SectorsMovements
    {
        protected global::DevExpress.Web.ASPxLabel PageHeaderLabel;
        protected global::DevExpress.Web.ASPxButton ASPxButtonConsult;
        protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowMovementsDone;
        protected global::DevExpress.Web.ASPxCheckBox ASPxCheckBoxShowTasksDone;
        protected global::DevExpress.Web.ASPxComboBox ASPxComboBoxSector;
        protected global::DevExpress.Web.ASPxGridView ASPxGridView1;
        protected global::SelectionTree SelectionTree;
        public bool EditTask;
        protected DataTable dtSectorsMovements
        {
            get { return (DataTable)Session["dtSectorsMovements"]; }
            set { Session["dtSectorsMovements"] = value; }
        }
        protected string idSectorsMovements
        {
            get { return (string)Session["idSectorsMovements"]; }
            set { Session["idSectorsMovements"] = value; }
        }
        protected DataRow drTaskManagementSectors
        {
            get { return (DataRow)Session["drTaskManagementSectors"]; }
            set { Session["drTaskManagementSectors"] = value; }
        }
    }
}
