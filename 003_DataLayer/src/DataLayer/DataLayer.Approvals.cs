using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public void AddApprovals(string type, string idGeneral, string listIdEmployees, int numberOfApprovals, int levelOfApproval, bool approved) { throw new NotImplementedException(); }
        public void DeleteApprovals(string p1) { throw new NotImplementedException(); }
        public DataTable GetApprovalsById(string idGeneral) { throw new NotImplementedException(); }
        public void UpdateApprovals(string idApprovals, string listIdEmployees, int numberOfApprovals, int levelOfApproval, bool approved) { throw new NotImplementedException(); }
    }
}
