using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        public string AddOrUpdateMachines(string idMachines, string code, string name, string price, int p5, string nameDevice, string card, string p8, string iconFileName, object iconFileBytes, bool p11) { throw new NotImplementedException(); }
        public string AddOrUpdateSectors(string idSectors, int number, object sector, bool p4, bool p5, string p6) { throw new NotImplementedException(); }
        public string AddOrUpdateTaskManagement(string idTaskManagement, string code, string name, string profile, int active, string taskNumber, string idTaskManagement7, string idMachines, string unit, int minEmployees, int maxEmployees, int idTaskManagementIndexType, double taskManagementIndexValue, string strIdCostCenter, string nameDevice, string observations, DateTime expectedHours, string card, string iconFileName, byte[] iconFileBytes, string p21, string idEmployees, string idEmployeesTmp = "", string nameCompleteFileTmp = "", string reference = "", string name2Reference = "", string extensionReference = "", string nameCompleteFileTmpReference = "", string idEmployeesTmpReference = "", string p30 = "", bool p31 = false) { throw new NotImplementedException(); }
        public void AddSectorsDependent(string p1, string idSectors) { throw new NotImplementedException(); }
        public void AddSectorsMachines(string idSectors, string p2) { throw new NotImplementedException(); }
        public void AddTaskManagementSectors(string idTaskManagement, string idSector, int p3) { throw new NotImplementedException(); }
        public bool CheckIfTaskHasOpenMovements(string p1, string p2) { throw new NotImplementedException(); }
        public int deleteMachine(string idMachines, int flagDeleted) { throw new NotImplementedException(); }
        public void DeleteSectorsDependent(string idSectors) { throw new NotImplementedException(); }
        public void DeleteSectorsMachines(string idSectors) { throw new NotImplementedException(); }
        public int deleteTaskManagement(string id, int p2) { throw new NotImplementedException(); }
        public void deleteTaskManagementChildrens(string idTaskManagement) { throw new NotImplementedException(); }
        public void DeleteTaskManagementEmployeesOrMachinesMovementsById(string commandArgument) { throw new NotImplementedException(); }
        public void DeleteTaskManagementSectors(string idTaskManagement, string idSector) { throw new NotImplementedException(); }
        public void FinishTaskManagementSectors(string p1, string p2) { throw new NotImplementedException(); }
        public DataTable GetAllEmployeesByUserAndSector(string idUsers, string p2, bool p3) { throw new NotImplementedException(); }
        public DataTable getAllMachines() { throw new NotImplementedException(); }
        public DataTable getAllMachinesEnabled() { throw new NotImplementedException(); }
        public DataTable getAllTaskManagement(string p1, bool p2, string idUsers, bool p4, bool p5 = false, bool p6 = false) { throw new NotImplementedException(); }
        public DataTable GetEmployeesBySectorAvailable(string idDepartment, string idEmployee) { throw new NotImplementedException(); }
        public DataTable GetEmployeeSector(string nodesCodes, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetEmployeesOrMachinesRunningByEmployeeToClose(string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetEmployeesTaskManagement(string idEmployees) { throw new NotImplementedException(); }
        public DataTable getEmployeesTaskManagementIndexByTaskManagement(string idEmployees, string idTaskManagement) { throw new NotImplementedException(); }
        public DataTable GetLastMovimentsExclusiveOfTaskdevices(int p1, DateTime p2, DateTime movementDate) { throw new NotImplementedException(); }
        public DataTable getMachineById(string idMachines) { throw new NotImplementedException(); }
        public DataTable GetMachinesBySectorAvailable(string p1) { throw new NotImplementedException(); }
        public DataTable GetMachinesNotInSectors(string idSectors) { throw new NotImplementedException(); }
        public DataTable GetMachinesOnBreakByEmployees(string idEmployees, string p2, string p3) { throw new NotImplementedException(); }
        public DataTable GetMachinesSector(string idMachine, DateTime startDate, DateTime p3) { throw new NotImplementedException(); }
        public DataTable GetMachinesStartedByEmployees(string idEmployees, string p2, string p3) { throw new NotImplementedException(); }
        public DataTable GetSectors(string idMachines = "", int number = 0) { throw new NotImplementedException(); }
        public DataTable GetSectorsDependent(string idSectors) { throw new NotImplementedException(); }
        public DataTable GetSectorsMachines(string idSectors) { throw new NotImplementedException(); }
        public DataTable GetSectorsNotDependent(string idSectors) { throw new NotImplementedException(); }
        public DataTable GetSectorsTasksAndMovements(string idSectors, DateTime startDate, DateTime endDate, object showAllTasks, string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetSectorTime(string nodesCodes, DateTime p2, DateTime p3, bool p4) { throw new NotImplementedException(); }
        public DataTable GetTaskDetailsWithSectors(string nodesCodes, DateTime p2, DateTime p3) { throw new NotImplementedException(); }
        public DataTable getTaskManagementByBarcodeNumber(string taskNumber) { throw new NotImplementedException(); }
        public DataTable getTaskManagementByCode(string code) { throw new NotImplementedException(); }
        public DataTable getTaskManagementById(string idTaskManagement) { throw new NotImplementedException(); }
        public DataTable getTaskManagementChildrens(string idTaskManagement) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementEmployeesOrMachinesMovements(string tasksIdsSelected, string startDate, string p3, string p4 = "", DateTime p5 = default(DateTime)) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementEmployeesOrMachinesMovementsBySectorsAndTask(string sectors, string treeDeps, DateTime startDate, DateTime endDate, bool p5) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementMovements(string idEmployees, DateTime startDate, DateTime endDate) { throw new NotImplementedException(); }
        public DataTable getTaskManagementProductionByDateAndIdEmployees(DateTime startDateIndex, DateTime endDate, string idEmployees) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementSectors(string idTaskManagement) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementSectorsDetails(string treeDeps) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementSectorsGridInformation(string p1, string idDepartment, string idEmployees, bool p4, bool p5) { throw new NotImplementedException(); }
        public DataTable GetTaskManagementSectorsValidation(bool p1, bool p2) { throw new NotImplementedException(); }
        public DataTable GetTaskMoviments(int p1, string p2) { throw new NotImplementedException(); }
        public DataTable GetTasksInSector(string p1) { throw new NotImplementedException(); }
        public DataTable GetUsersSectors(string idUsers) { throw new NotImplementedException(); }
        public DataTable GetZonesTaskManagementByZone(string idZone) { throw new NotImplementedException(); }
        public void InsertTaskManagementEmployeesOrMachinesMovements(string p1, string id, string p3, string p4, string idEmployees, string idEmployees6, DateTime p7, DateTime p8, string p9, bool p10, bool p11, DateTime dateTime, DateTime dateTime13, DateTime dateTime14, string p15) { throw new NotImplementedException(); }
        public void NewOrUpdateTaskManagementMoviment(string p1, string p2, string idEmployees, string p4, string p5, string idEmployees6, string idEmployees7, DateTime now, DateTime now9, string p10, bool onBreak, object needTaskManagementSectorsMovementsApproval, DateTime p13, DateTime p14, DateTime p15, string p16) { throw new NotImplementedException(); }
        public int UpdateSectorsActiveState(string idSector, bool p2) { throw new NotImplementedException(); }
        public void UpdateTaskManagementEmployeesOrMachinesMovementsApproved(string commandArgument, bool p2) { throw new NotImplementedException(); }
        public void UpdateTaskManagementEmployeesOrMachinesMovementsDone(string idTaskManagementEmployeesOrMachines, string idEmployees, DateTime now, bool p4) { throw new NotImplementedException(); }
        public void UpdateTaskManagementEmployeesOrMachinesMovementsNormalHours(string p1, DateTime normalHours) { throw new NotImplementedException(); }
        public void UpdateTaskManagementEmployeesOrMachinesMovementsOnBreak(string p1, bool p2) { throw new NotImplementedException(); }
        public void UpdateTaskManagementEmployeesOrMachinesMovementsValidation(string idTaskManagementEmployeesOrMachinesMovements, DateTime startDate, DateTime endDate, DateTime normalHours, DateTime extraHours, DateTime breakHours, DateTime driveHours, string observations, bool approved) { throw new NotImplementedException(); }
        public void UpdateTaskManagementMoviments(string idTaskManagementMoviments, int p2) { throw new NotImplementedException(); }
        public int UpdateTaskManagementSectorsDone(string p1, bool p2) { throw new NotImplementedException(); }
    }
}
