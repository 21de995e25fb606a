/*
 * Pairs a UserDto with its RoleDto for a user list. IdRoles reads and writes the role, and every
 * other pass-through property reads and writes the user. Both must be assigned before use, as
 * ViewModelFactory does from a UserWithRoleDto. The employee display fields are stored on the view
 * model and filled by EmployeeInfoMerger.
 */
using System;
using time.track.logic.Dtos;

namespace time.track.utils.ViewModels
{
    public class UserListViewModel : IHasEmployeeDisplayInfo
    {
        public UserDto User { get; set; }
        /// <summary>
        /// If Role is null, only IdRoles fails, and the user properties still work.
        /// </summary>
        public RoleDto Role { get; set; }

        public Guid IdRoles { get => Role.IdRoles; set => Role.IdRoles = value; }
        public Guid IdUsers { get => User.IdUsers; set => User.IdUsers = value; }
        /// <summary>
        /// EmployeeInfoMerger matches on this key. It comes from the user's IdEmployees, not from
        /// IdUsers.
        /// </summary>
        public Guid IdEmployee { get => User.IdEmployees; set => User.IdEmployees = value; }
        public string Username { get => User.Username; set => User.Username = value; }
        public string UsernameAD { get => User.UsernameAD; set => User.UsernameAD = value; }
        public bool Active { get => User.Active; set => User.Active = value; }
        public bool AutomaticApproval { get => User.AutomaticApproval; set => User.AutomaticApproval = value; }
        public bool ChangePasswordNextLogin { get => User.ChangePasswordNextLogin; set => User.ChangePasswordNextLogin = value; }
        public int AdminApproval { get => User.AdminApproval; set => User.AdminApproval = value; }
        public bool Need2FA { get => User.Need2FA; set => User.Need2FA = value; }
        public bool AllReasonsAvailable { get => User.AllReasonsAvailable; set => User.AllReasonsAvailable = value; }
        public bool AllSectorsAvailable { get => User.AllSectorsAvailable; set => User.AllSectorsAvailable = value; }
        public bool AllowCloseTasks { get => User.AllowCloseTasks; set => User.AllowCloseTasks = value; }
        public bool AllScalesAvailable { get => User.AllScalesAvailable; set => User.AllScalesAvailable = value; }
        public bool ShowAllTasks { get => User.ShowAllTasks; set => User.ShowAllTasks = value; }
        public bool ShowAllSectorOnSectorsAddMovements { get => User.ShowAllSectorOnSectorsAddMovements; set => User.ShowAllSectorOnSectorsAddMovements = value; }
        public bool NotAppearOnSectorsAddMovements { get => User.NotAppearOnSectorsAddMovements; set => User.NotAppearOnSectorsAddMovements = value; }

        /// <summary>
        /// Stored on the view model, not copied into User.
        /// </summary>
        public int Number { get; set; }
        public string Name { get; set; } = string.Empty;
        public string PhotoUrl { get; set; } = string.Empty;
        public string DepartmentName { get; set; } = string.Empty;

    }

}
