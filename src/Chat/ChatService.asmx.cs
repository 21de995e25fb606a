/*
 * Serves the chat screen as session-backed static page methods over a per-session TimeTrack object
 * stored under "timeTrackLogic". Each method first loads that object and the current employee id,
 * returning an empty or false result when the session has no logic. Methods that touch an existing
 * conversation check membership before reading or changing it. Messages are paged and marked read,
 * attachments are copied from the database to disk and exposed as download URLs, temporary uploads
 * kept in session are persisted on send, and group membership is reconciled by set difference.
 * Results are flattened into the nested view-model classes.
 */
using System;
using System.Web.Services;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using time.track.logic.Dtos;
using TimeLogic;
using time.track.logic;

namespace Chat
{
  // Static web methods get the session (EnableSession) only when the class asks for it.
  public class ChatService : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
  {
    /// <summary>
    /// Returns one page of a conversation's messages, oldest first, after marking every message in
    /// it as read for the caller. The mark-read call runs before the fetch, so the WasRead values
    /// returned reflect that update only as far as the database applies it.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static List<MessageViewModel> GetConversationMessages(string conversationId, int offset = 0, int pageSize = 50)
    {
      // A malformed id yields an empty list rather than an error, so the client cannot tell it
      // apart from an empty conversation.
      if (!Guid.TryParse(conversationId, out Guid convGuid))
        return new List<MessageViewModel>();

      var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
      if (logic == null || logic.Logic == null)
        return new List<MessageViewModel>();

      var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

      // Security: verify user is in conversation
      if (!logic.Logic.Database.IsUserInConversation(convGuid, currentEmployeeId))
        return new List<MessageViewModel>();

      // Mark all as read
      logic.Logic.Database.MarkAllConversationMessagesAsRead(convGuid, currentEmployeeId);

      // Get messages
      var messages = logic.Logic.Database.GetChatConversationMessages(convGuid, offset, pageSize, currentEmployeeId);
      // The page is re-sorted by SendDate here, so the order in which the database returns the
      // page does not matter to the caller.
      var srcMessages = messages?.OrderBy(m => m.SendDate).ToList();

      var result = new List<MessageViewModel>();
      foreach (var msg in srcMessages)
      {
        // The sender is looked up in the cached employee table; when no employee matches,
        // FirstOrDefault passes null to GetEmployeePhotoUrl.
        var senderPhotoUrl = logic.GetEmployeePhotoUrl(logic.Logic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == msg.IdEmployeeWhoSent));

        // Get attachments for this message
        var attachments = new List<AttachmentViewModel>();
        // The try covers the whole attachment loop, so a failure on the second of three
        // attachments keeps the first in the list, drops the rest, and still returns the message.
        try
        {
          var attachmentDtos = logic.Logic.Database.GetChatMessageAttachments(msg.Id);
          if (attachmentDtos != null && attachmentDtos.Count > 0)
          {
            foreach (var att in attachmentDtos)
            {
              // Ensure file exists on disk for direct download url
              var storageDir = System.IO.Path.Combine(logic.DownloadsPath, "Chat", att.Id.ToString());
              // GetFileName strips any directory part from the stored name, so "../x/report.pdf"
              // becomes "report.pdf", and a name that ends in a separator becomes empty and is
              // skipped.
              var diskFileName = System.IO.Path.GetFileName(att.FileName ?? string.Empty);
              if (string.IsNullOrEmpty(diskFileName))
                continue;
              var filePath = System.IO.Path.Combine(storageDir, diskFileName);
              // The storage root is normalised to end in exactly one separator, so a sibling
              // folder such as "Chat/12" cannot pass as a prefix of "Chat/123".
              var storageRoot = System.IO.Path.GetFullPath(storageDir).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
              // The resolved file path must stay inside that attachment's own folder, compared
              // case-insensitively; anything resolving elsewhere is left out of the result.
              if (!System.IO.Path.GetFullPath(filePath).StartsWith(storageRoot, StringComparison.OrdinalIgnoreCase))
                continue;
              Utils.EnsureDirectoryExists(filePath);
              var fi = new System.IO.FileInfo(filePath);
              // Bytes are written only when the file is missing, so later calls reuse the disk
              // copy and do not rewrite it from the database.
              if (!fi.Exists)
              {
                System.IO.File.WriteAllBytes(filePath, att.FileBytes);
              }
              // The URL mirrors the disk layout, DownloadsUrl + "Chat/" + attachment id + "/" +
              // file name, so DownloadsUrl is expected to end with a slash.
              var fileUrl = logic.DownloadsUrl + "Chat/" + att.Id.ToString() + "/" + diskFileName;

              attachments.Add(new AttachmentViewModel
              {
                Id = att.Id.ToString(),
                FileName = att.FileName,
                FileSize = att.FileSize,
                FileType = att.FileType,
                FileUrl = fileUrl
              });
            }
          }
        }
        catch
        {
          // ignore errors in fetching attachments
        }

        result.Add(new MessageViewModel
        {
          Id = msg.Id.ToString(),
          IdEmployeeWhoSent = msg.IdEmployeeWhoSent.ToString(),
          SenderName = msg.SenderName,
          Content = msg.Content,
          SendDate = msg.SendDate,
          WasRead = msg.WasRead,
          Mine = msg.IdEmployeeWhoSent == logic.Logic.EmployeeDetails.Employee.IdEmployees,
          SenderPhotoUrl = senderPhotoUrl,
          Attachments = attachments
        });
      }

      return result;
    }

    /// <summary>
    /// Saves a text message, then moves any listed temporary uploads from the session into
    /// attachments of that message. It returns false on any exception, including one raised after
    /// SaveChatMessage has already been called.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static bool SendMessage(string conversationId, string messageText, List<string> attachmentIds)
    {
      try
      {
        if (string.IsNullOrEmpty(conversationId)) return false;
        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return false;

        if (!Guid.TryParse(conversationId, out Guid convGuid)) return false;
        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        // Security: verify user is in conversation
        if (!logic.Logic.Database.IsUserInConversation(convGuid, currentEmployeeId)) return false;

        // The returned id links each persisted attachment to this message.
        var messageId = logic.Logic.Database.SaveChatMessage(convGuid, currentEmployeeId, messageText);

        // Move any temp attachments referenced by attachmentIds into persisted attachments
        var tempDict = HttpContext.Current.Session["ChatTempAttachments"];
        if (tempDict != null && attachmentIds != null)
        {
          // The session entry is treated as a non-generic IDictionary keyed by the upload id
          // strings the client sends back; any other type is ignored.
          var dict = tempDict as System.Collections.IDictionary;
          if (dict != null)
          {
            foreach (var aid in attachmentIds)
            {
              if (dict.Contains(aid))
              {
                var entry = dict[aid];
                // Entries are read by reflection on the property names FileName, Bytes, Size and
                // ContentType, so any object with those properties works; a missing Size property
                // leaves size at 0.
                var entryType = entry.GetType();
                var fileName = entryType.GetProperty("FileName")?.GetValue(entry, null) as string;
                var bytes = entryType.GetProperty("Bytes")?.GetValue(entry, null) as byte[];
                int size = 0;
                var sizeVal = entryType.GetProperty("Size")?.GetValue(entry, null);
                if (sizeVal != null) size = Convert.ToInt32(sizeVal);
                var contentType = entryType.GetProperty("ContentType")?.GetValue(entry, null) as string;

                // An entry is removed from the session only after it is saved, so ids without
                // bytes or a file name stay in the dictionary, and unknown ids are skipped.
                if (bytes != null && fileName != null)
                {
                  logic.Logic.Database.SaveChatAttachment(messageId, fileName, bytes, size, contentType);
                  dict.Remove(aid);
                }
              }
            }
          }
        }

        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Returns the id of the caller's private conversation with the given employee, creating one if
    /// none exists, or an empty string on bad input or any error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string FindOrCreatePrivateConversation(string employeeId)
    {
      try
      {
        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return string.Empty;
        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        if (!Guid.TryParse(employeeId, out Guid targetEmployeeId)) return string.Empty;

        // First, check if a conversation exists
        var conversations = logic.Logic.Database.GetChatConversationsByEmployee(currentEmployeeId);
        if (conversations != null)
        {
          // Each non-group conversation costs one participant query; a match needs exactly two
          // participants, one of them the target.
          foreach (var conv in conversations)
          {
            if (!conv.ChatConversation.IsGroup)
            {
              var participants = logic.Logic.Database.GetChatConversationParticipants(conv.ChatConversation.Id);
              if (participants != null && participants.Count == 2)
              {
                if (participants.Any(p => p.IdEmployee == targetEmployeeId))
                {
                  return conv.ChatConversation.Id.ToString();
                }
              }
            }
          }
        }

        // If not found, create a new private conversation
        var convName = string.Empty;
        // The new conversation's name joins both employees' names, "Caller - Target"; if the
        // target is not in the employee table, the fixed Portuguese label is used instead.
        var targetEmployee = logic.Logic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == targetEmployeeId);
        if (targetEmployee != null)
        {
          convName = logic.Logic.EmployeeDetails.Employee.Name + " - " + targetEmployee.Name;
        }
        else
        {
          convName = "Conversa Privada";
        }

        var newConvId = logic.Logic.Database.CreatePrivateConversation(convName, currentEmployeeId, targetEmployeeId);
        return newConvId.ToString();
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Lists the caller's conversations with display name, last message text, formatted date,
    /// unread count and icon, newest first. Errors are swallowed, so a failure partway returns the
    /// summaries built so far, unsorted.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static List<ConversationSummary> GetUserConversations()
    {
      var result = new List<ConversationSummary>();
      try
      {
        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return result;

        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        // Get actual conversations from database
        var conversations = logic.Logic.Database.GetChatConversationsByEmployee(currentEmployeeId);
        if (conversations == null) return result;

        foreach (var conv in conversations)
        {
          // Group conversations keep their stored name and the shared group icon.
          var cdto = conv.ChatConversation;
          string conversationName = cdto.Name;

          // Get conversation photo/icon
          string photo = "../Content/Images/svg/chat/chat_foto_grupo.svg";

          // If not a group, get the other participant's info for display
          if (!cdto.IsGroup)
          {
            // Private conversations show the other participant's photo and name, falling back to
            // the stored conversation name when that employee is not in the cached table.
            var otherEmployee = logic.Logic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == conv.EmployeeOther.IdEmployees);
            photo = logic.GetEmployeePhotoUrl(otherEmployee);
            conversationName = otherEmployee?.Name ?? cdto.Name;
          }

          string lastMessage = conv.LastChatMessage != null ? conv.LastChatMessage.Content : string.Empty;
          DateTime? lastMessageDate = cdto.LastMessageAt;

          result.Add(new ConversationSummary
          {
            Id = cdto.Id.ToString(),
            Name = conversationName,
            Content = lastMessage,
            Date = lastMessageDate.HasValue ? lastMessageDate.Value.ToString("dd/MM/yyyy") : string.Empty,
            Unread = cdto.UnreadCount,
            Photo = photo,
            IsGroup = cdto.IsGroup
          });
        }

        // Sort by last message date
        result = result.OrderByDescending(c => 
        {
          DateTime dateVal;
          // The sort parses the formatted string back with DateTime.TryParse; empty or unparseable
          // dates become DateTime.MinValue and sort last.
          return DateTime.TryParse(c.date, out dateVal) ? dateVal : DateTime.MinValue;
        }).ToList();
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Creates a group conversation and returns its id, or an empty string on blank input or any
    /// error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static string CreateGroupConversation(string groupName, List<string> employeeIds)
    {
      try
      {
        // The count check runs on the raw strings, so a list whose ids all fail to parse still
        // creates a group whose only member is the caller.
        if (string.IsNullOrWhiteSpace(groupName) || employeeIds == null || employeeIds.Count == 0)
          return string.Empty;

        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return string.Empty;

        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        // Convert string IDs to Guids
        var employeeGuids = new List<Guid>();
        // Ids that do not parse as Guids are dropped without error; for example ["x", g] keeps
        // only g, and the caller is then appended.
        foreach (var empId in employeeIds)
        {
          if (Guid.TryParse(empId, out Guid empGuid))
          {
            employeeGuids.Add(empGuid);
          }
        }

        // Always add the current employee as participant
        if (!employeeGuids.Contains(currentEmployeeId))
          employeeGuids.Add(currentEmployeeId);

        // Create the group conversation
        var conversationId = logic.Logic.Database.CreateGroupConversation(groupName, currentEmployeeId, employeeGuids);

        return conversationId.ToString();
      }
      catch
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Lists a conversation's members for a caller who belongs to it, returning an empty list
    /// otherwise or on error.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static List<ParticipantViewModel> GetConversationParticipants(string conversationId)
    {
      var result = new List<ParticipantViewModel>();
      try
      {
        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return result;

        if (!Guid.TryParse(conversationId, out Guid convGuid)) return result;

        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        // Security: ensure user is in the conversation
        if (!logic.Logic.Database.IsUserInConversation(convGuid, currentEmployeeId)) return result;

        var participants = logic.Logic.Database.GetChatConversationParticipants(convGuid);
        foreach (var p in participants)
        {
          // The name comes from the cached employee table when the employee is present, otherwise
          // from the participant record.
          var emp = logic.Logic.AuxiliarTables.Employees.FirstOrDefault(e => e.IdEmployees == p.IdEmployee);
          result.Add(new ParticipantViewModel
          {
            Id = p.IdEmployee.ToString(),
            Name = emp?.Name ?? p.ParticipantName
          });
        }
      }
      catch
      {
      }
      return result;
    }

    /// <summary>
    /// Replaces a conversation's member set with the given ids plus the caller, posts a notice
    /// message for each change, and optionally renames it. It does not check IsGroup, so a private
    /// conversation can also be renamed or changed.
    /// </summary>
    [WebMethod(EnableSession = true)]
    public static bool UpdateConversationParticipants(string conversationId, string groupName, List<string> employeeIds)
    {
      try
      {
        var logic = HttpContext.Current.Session["timeTrackLogic"] as TimeLogic.TimeTrack;
        if (logic == null || logic.Logic == null) return false;

        var currentEmployeeId = logic.Logic.EmployeeDetails.Employee.IdEmployees;

        if (!Guid.TryParse(conversationId, out Guid convGuid)) return false;

        // Security: ensure user is in the conversation
        if (!logic.Logic.Database.IsUserInConversation(convGuid, currentEmployeeId)) return false;

        // Get current participants
        var currentParticipants = logic.Logic.Database.GetChatConversationParticipants(convGuid).Select(p => p.IdEmployee).ToList();

        // Convert incoming ids
        var newIds = new List<Guid>();
        // A null list is treated as empty, which with the caller added removes every other member.
        foreach (var s in employeeIds ?? new List<string>())
        {
          if (Guid.TryParse(s, out Guid eid)) newIds.Add(eid);
        }

        // Ensure current user is included
        if (!newIds.Contains(currentEmployeeId)) newIds.Add(currentEmployeeId);

        // Worked example: current {A,B,C} with caller A and requested {B,D} gives newIds {B,D,A},
        // toAdd {D}, toRemove {C}.
        var toAdd = newIds.Except(currentParticipants).ToList();
        var toRemove = currentParticipants.Except(newIds).ToList();

        // Add new participants
        foreach (var add in toAdd)
        {
          // Each added member gets a Portuguese "was added to the group" message sent in the
          // caller's name, only when that employee is in the cached table.
          logic.Logic.Database.AddParticipantToConversation(convGuid, add, false);

          // Save system message indicating the addition
          var addedEmp = logic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == add);
          if (addedEmp != null)
          {
            var systemMsgContent = (addedEmp?.Name ?? "Utilizador") + " foi adicionado ao grupo";
            logic.Logic.Database.SaveChatMessage(convGuid, currentEmployeeId, systemMsgContent);
          }
        }

        // Remove participants (cannot remove yourself via this call)
        foreach (var rem in toRemove)
        {
          // The caller is never removed, even if toRemove were to contain them.
          if (rem == currentEmployeeId) continue;
          // Removals post a matching "was removed from the group" message in the caller's name,
          // under the same employee-table condition.
          logic.Logic.Database.RemoveParticipantFromConversation(convGuid, rem);
          
          // Save system message indicating the removal
          var removedEmp = logic.Logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == rem);
          if (removedEmp != null)
          {
            var systemMsgContent = (removedEmp?.Name ?? "Utilizador") + " foi removido do grupo";
            logic.Logic.Database.SaveChatMessage(convGuid, currentEmployeeId, systemMsgContent);
          }
        }

        // Update group name if provided
        if (!string.IsNullOrWhiteSpace(groupName))
        {
          var conv = logic.Logic.Database.GetChatConversationDto(convGuid);
          if (conv != null)
          {
            conv.Name = groupName;
            logic.Logic.Database.UpdateChatConversationDto(conv);
          }
        }

        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// A message as sent to the client, with ids as strings and its attachments already resolved to
    /// download URLs.
    /// </summary>
    public class MessageViewModel
    {
      public string Id { get; set; }
      public string IdEmployeeWhoSent { get; set; }
      public string SenderName { get; set; }
      public string Content { get; set; }
      public DateTime SendDate { get; set; }
      public bool WasRead { get; set; }
      public bool Mine { get; set; }
      public string SenderPhotoUrl { get; set; }
      public List<AttachmentViewModel> Attachments { get; set; }
    }

    /// <summary>
    /// Attachment metadata plus the URL of the copy written under the downloads folder.
    /// </summary>
    public class AttachmentViewModel
    {
      public string Id { get; set; }
      public string FileName { get; set; }
      public long FileSize { get; set; }
      public string FileType { get; set; }
      public string FileUrl { get; set; }
    }

    /// <summary>
    /// One conversation row in the list; the lower-case read-only properties repeat the same values
    /// under camel-case names, and the sort above reads date.
    /// </summary>
    public class ConversationSummary
    {
      public string Id { get; set; }
      public string Name { get; set; }
      public string Content { get; set; }
      public string Date { get; set; }
      public int Unread { get; set; }
      public string Photo { get; set; }
      public bool IsGroup { get; set; }
      public string id => Id;
      public string name => Name;
      public string content => Content;
      public string date => Date;
      public int unread => Unread;
      public string photo => Photo;
      public bool isGroup => IsGroup;
    }

    /// <summary>
    /// A conversation member's id and display name.
    /// </summary>
    public class ParticipantViewModel
    {
      public string Id { get; set; }
      public string Name { get; set; }
    }
  }
}
