using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public int AddCanteenMenu(string p1, bool p2, bool p3, DateTime dateTime, DateTime dateTime5, bool p6, int dayOfWeekUntilAllowReservation, int p8, int p9) { throw new NotImplementedException(); }
        public void AddCanteenMenuPlates(string p1, List<string> plates, DateTime selectedDay, int p4) { throw new NotImplementedException(); }
        public int AddCanteenPlates(string idDepartment, string p2) { throw new NotImplementedException(); }
        public int AddCanteenPlatesType(string idFather, string p2) { throw new NotImplementedException(); }
        public int DeleteCanteenMenu(string id) { throw new NotImplementedException(); }
        public int DeleteCanteenMenuPlates(string idsCanteenMenuPlates) { throw new NotImplementedException(); }
        public int DeleteCanteenMenuReservations(string p1, DateTime p2, bool p3, int p4, int p5, DateTime p6) { throw new NotImplementedException(); }
        public int DeleteCanteenPlates(string id) { throw new NotImplementedException(); }
        public int DeleteCanteenPlatesType(string id) { throw new NotImplementedException(); }
        public int EditCanteenMenu(string id, string p2, bool p3, bool p4, DateTime dateTime, DateTime dateTime6, bool p7, int dayOfWeekUntilAllowReservation, int p9, int p10) { throw new NotImplementedException(); }
        public int EditCanteenPlates(string id, string idDepartment, string p3) { throw new NotImplementedException(); }
        public int EditCanteenPlatesType(string id, string idFather, string p3) { throw new NotImplementedException(); }
        public DataTable GetCanteenMenu(string id) { throw new NotImplementedException(); }
        public DataTable GetCanteenMenuPlates(string p1, DateTime startWeek, DateTime stopWeek) { throw new NotImplementedException(); }
        public DataTable GetCanteenMenuReservations(string p1, string idEmployee, DateTime startWeek, DateTime stopWeek) { throw new NotImplementedException(); }
        public DataTable GetCanteenMenuReservationsPlates(string idmenu, DateTime start, DateTime end, int p4) { throw new NotImplementedException(); }
        public DataTable GetCanteenPlates(string id = "", string idDep = "") { throw new NotImplementedException(); }
        public DataTable GetCanteenPlatesType(string id = "") { throw new NotImplementedException(); }
        public DataTable GetListCanteenMenuReservations(string idmenu, DateTime startWeek, DateTime stopWeek, int p4) { throw new NotImplementedException(); }
        public int MakeCanteenMenuReservations(string idEmployee, string p2, DateTime p3, bool p4, bool p5, bool p6, int p7, int p8, DateTime p9) { throw new NotImplementedException(); }
    }
}
