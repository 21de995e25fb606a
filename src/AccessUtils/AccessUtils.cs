using System.Data;

namespace AccessUtils
{
    public static class AccessUtils
    {
        /// <summary>
        /// This returns an empty table with the columns of a device's user information, the
        /// fields SetUserInfo writes to a device.
        /// </summary>
        public static DataTable GenerateUserInformationTable()
        {
            DataTable dt = new DataTable("UserInformation");
            dt.Columns.Add("EnrollNumber", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Password", typeof(string));
            dt.Columns.Add("Privilege", typeof(int));
            dt.Columns.Add("Enabled", typeof(bool));
            dt.Columns.Add("CardNumber", typeof(string));
            dt.Columns.Add("HasAccess", typeof(bool));
            dt.Columns.Add("Group", typeof(string));
            dt.Columns.Add("StartTime", typeof(string));
            dt.Columns.Add("EndTime", typeof(string));
            return dt;
        }
    }
}
