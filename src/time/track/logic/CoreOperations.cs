using System;
using System.Collections;

namespace time.track.logic
{
    /// <summary>
    /// A point in time of one of the day's schedules (Core.LoadDateSchedulesInfo): 0 entry/exit
    /// checkpoint, 3 start of the entry window, 1 end of the entry window, 2 end of the exit window.
    /// </summary>
    public class CoreOperations
    {
        public CoreOperations(DateTime operationTime, int operationType, int idCoreSchedule)
        {
            OperationTime = operationTime;
            OperationType = operationType;
            IdCoreSchedule = idCoreSchedule;
        }

        public DateTime OperationTime { get; set; }
        public int OperationType { get; set; }
        public int IdCoreSchedule { get; set; }
        public bool Alarm { get; set; }
        public ArrayList Employees { get; set; }
    }

    /// <summary>
    /// Substitution: the exit window has closed, the schedule is over. Exception: the entry window
    /// has not opened yet.
    /// </summary>
    public enum OperationType
    {
        Substitution = 2,
        Exception = 3
    }

    public enum SortDirection
    {
        Asc,
        Desc
    }

    /// <summary>
    /// Orders CoreOperations by OperationTime.
    /// </summary>
    public class OperationComparer : IComparer
    {
        private readonly SortDirection _direction;

        public OperationComparer(SortDirection direction)
        {
            _direction = direction;
        }

        public int Compare(object x, object y)
        {
            int result = ((CoreOperations)x).OperationTime.CompareTo(((CoreOperations)y).OperationTime);
            return _direction == SortDirection.Asc ? result : -result;
        }
    }
}
