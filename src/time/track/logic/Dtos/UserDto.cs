/*
 * User record mapped to the Users table, holding identity, login fields, permission flags and
 * timestamps. It also has properties marked NotMapped, which travel with the object but are
 * excluded from column mapping. Most permission booleans default to true and most restrictions to
 * false, so a freshly built user starts permissive until set otherwise. IdUsers is the key and
 * gets a new Guid at construction, while Id is a separate unmapped Guid that starts as Guid.Empty.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;
using System;

namespace time.track.logic.Dtos
{
    [TableName("Users")]
    public class UserDto
    {
        [NotMapped]
        public Guid Id { get; set; }
        [Key]
        public Guid IdUsers { get; set; } = Guid.NewGuid();
        public Guid IdEmployees { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
        public string UsernameAD { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public bool Active { get; set; } = true;
        public bool AllReasonsAvailable { get; set; } = true;
        public bool AllScalesAvailable { get; set; } = true;
        public bool AllSectorsAvailable { get; set; } = true;
        public bool AllowCloseTasks { get; set; } = true;
        public bool ShowAllTasks { get; set; } = true;
        public bool ShowAllSectorOnSectorsAddMovements { get; set; } = true;
        public bool AutomaticApproval { get; set; } = false;
        public bool ChangePasswordNextLogin { get; set; } = false;
        /// <summary>
        /// AdminApproval is the stored int and AdminApprovalBool is its unmapped boolean
        /// counterpart. Nothing in this class converts between them, so code that sets one must
        /// also set the other.
        /// </summary>
        public int AdminApproval { get; set; } = 0;
        public bool Need2FA { get; set; } = false;
        public bool NotAppearOnSectorsAddMovements { get; set; } = false;
        public DateTime? UpdatedAt { get; set; }
        public DateTime? DeletedAt { get; set; }
        /// <summary>
        /// Set from local DateTime.Now when the object is built, not when it is saved; UpdatedAt
        /// and DeletedAt start null.
        /// </summary>
        public DateTime? CreatedAt { get; set; } = DateTime.Now;
        public string Phone { get; set; } = string.Empty;
        [NotMapped]
        public bool AdminApprovalBool { get; set; }

        #region Extra Props
        [NotMapped]
        public bool IsNew { get; set; }
        [NotMapped]
        public string RefreshToken { get; set; }
        [NotMapped]
        public DateTime RefreshTokenExpireDate { get; set; }
        [NotMapped]
        public string AccessToken { get; set; }
        [NotMapped]
        public int ExpireInSeconds { get; set; }
        [NotMapped]
        public string Client { get; set; }
        /// <summary>
        /// This is the only property in the region without NotMapped, so unlike its neighbours it
        /// is part of the mapped columns.
        /// </summary>
        public Guid? IdVisitors { get; set; }
        [NotMapped]
        public string PortalUrl { get; set; }
        [NotMapped]
        public string PortalAccessUrl { get; set; }
        [NotMapped]
        public System.Uri PhotoUri { get; set; }
        [NotMapped]
        public string Photo { get; set; }
        [NotMapped]
        public string NotAllowRemoveSendPosition { get; set; }
        [NotMapped]
        public string NotShowMap { get; set; }
        [NotMapped]
        public string GmtTime { get; set; }
        [NotMapped]
        public string NeedToSendDetails { get; set; }
        [NotMapped]
        public string PortalPasswordRegex { get; set; }
        [NotMapped]
        public bool OnlyIsData { get; set; } = false;
        [NotMapped]
        public bool AllowOfflineMovements { get; set; } = false;
        [NotMapped]
        public bool SendDriveStatus { get; set; } = false;
        [NotMapped]
        public bool MandatoryChooseTask { get; set; } = false;
        #endregion
    }
}
