/*
 * Reads, adds, updates and soft-deletes rows of Approvals for an item identified by idGeneral.
 * Deleting only stamps deletedAt, and the read skips stamped rows, so a deleted approval no longer
 * appears in an item's approval list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DataLayer
{
    public partial class DataLayer
    {
        /// <summary>The approval record of an item (movement, absence, vacation …).</summary>
        public DataTable GetApprovalsById(string idGeneral)
        {
            // Returns the item's approvals oldest first, so the order in which they were recorded
            // is kept.
            return GetDataTable("SELECT * FROM Approvals WHERE deletedAt IS NULL AND idGeneral = @IdGeneral ORDER BY createdAt", new { IdGeneral = G(idGeneral) });
        }

        public void AddApprovals(string typeOfApproval, string idGeneral, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved)
        {
            // Each insert gets a fresh Guid as its key and only createdAt, so updatedAt stays
            // unset until UpdateApprovals runs.
            Execute(@"INSERT INTO Approvals (idApprovals, typeOfApproval, idGeneral, idEmployeesWhoApproved, numberOfApprovals, levelOfApproval, approved, createdAt)
                VALUES (@Id, @Type, @IdGeneral, @Who, @Number, @Level, @Approved, @Now)",
                new { Id = Guid.NewGuid(), Type = typeOfApproval, IdGeneral = G(idGeneral), Who = idEmployeesWhoApproved, Number = numberOfApprovals, Level = levelOfApproval, Approved = approved, Now = DateTime.Now });
        }

        public void UpdateApprovals(string idApprovals, string idEmployeesWhoApproved, int numberOfApprovals, int levelOfApproval, bool approved)
        {
            // Overwrites approver, count, level and approved for the one row with this key, and
            // stamps updatedAt.
            Execute("UPDATE Approvals SET idEmployeesWhoApproved = @Who, numberOfApprovals = @Number, levelOfApproval = @Level, approved = @Approved, updatedAt = @Now WHERE idApprovals = @Id",
                new { Who = idEmployeesWhoApproved, Number = numberOfApprovals, Level = levelOfApproval, Approved = approved, Now = DateTime.Now, Id = G(idApprovals) });
        }

        public void DeleteApprovals(string idApprovals)
        {
            // The row stays in the table; only deletedAt is set.
            Execute("UPDATE Approvals SET deletedAt = @Now WHERE idApprovals = @Id", new { Now = DateTime.Now, Id = G(idApprovals) });
        }
    }
}
