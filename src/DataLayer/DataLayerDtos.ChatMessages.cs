/*
 * Chat persistence queries and commands that read and write conversations, participants, messages,
 * read receipts and attachments through GenericRepository. Each method wraps its work in a try
 * block and rethrows any failure as a new Exception with a Portuguese message and the original as
 * inner exception; CreatePrivateConversation instead returns Guid.Empty. Deletion is soft
 * throughout: reads filter on DeletedAt IS NULL, and removing a participant only sets DeletedAt.
 * Unread state is derived rather than stored: a message is unread for an employee when no
 * ChatMessageReads row joins it for that employee.
 */
using Dapper;
using DataLayer.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using time.track.logic.Dtos;
using time.track.utils;

namespace DataLayer
{
    public partial class DataLayerDtos
    {


        #region AddParticipantToConversation

        public bool AddParticipantToConversation(Guid idConversation, Guid idEmployee, bool isAdmin)
        {
            try
            {
                // Verifica se a conversa existe e é um grupo
                var conversation = GenericRepository.Get<ChatConversationDto>(idConversation);
                // A missing conversation and a private one are rejected the same way; this
                // exception is caught below and surfaces wrapped as the generic "Erro ao adicionar
                // participante ao grupo".
                if (conversation == null || !conversation.IsGroup)
                {
                    throw new Exception("Só é possível adicionar participantes a conversas em grupo");
                }

                // Verifica se o usuário já é participante
                if (IsUserInConversation(idConversation, idEmployee))
                {
                    // When IsUserInConversation returns true, no second participant row is
                    // inserted and the call reports success, so repeated adds are harmless.
                    return true; // Já é participante
                }

                // Adiciona o participante
                ChatConversationParticipantDto participant = new ChatConversationParticipantDto
                {
                    IdChatConversations = idConversation,
                    IdEmployee = idEmployee,
                    IsAdmin = isAdmin
                };

                // The result is Insert's own boolean; the caller learns of a failed insert only
                // through false, not an exception.
                return GenericRepository.Insert(participant);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao adicionar participante ao grupo", ex);
            }
        }

        #endregion


        #region RemoveParticipantFromConversation

        public bool RemoveParticipantFromConversation(Guid idConversation, Guid idEmployee)
        {
            try
            {
                // Only active rows match, so an employee already removed yields null below and the
                // method returns false.
                string sql = @"
            SELECT *
            FROM ChatConversationParticipants
            WHERE IdChatConversations = @IdConversation 
            AND idEmployee = @idEmployee
            AND DeletedAt IS NULL";

                var participantToRemove = GenericRepository.QueryCustom<ChatConversationParticipantDto>(sql, new
                {
                    IdConversation = idConversation,
                    idEmployee = idEmployee
                }).FirstOrDefault();

                if (participantToRemove == null)
                {
                    // False means there was no active participation to remove; it is not an error.
                    return false;
                }

                // Marca como removido ao invés de excluir
                participantToRemove.DeletedAt = DateTime.Now;
                // The row stays in the table with DeletedAt set, and every other query here
                // filtering p.DeletedAt IS NULL then ignores it.
                return GenericRepository.Update(participantToRemove);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao remover participante do grupo", ex);
            }
        }

        #endregion


        #region GetChatConversationMessages
        public List<ChatMessageDto> GetChatConversationMessages(Guid idConversation, int skip, int take, Guid IdEmployees)
        {
            try
            {

                // WasRead is computed per row: for messages the current user sent it is 1 only
                // when no other active participant lacks a live read row, e.g. three other
                // participants of whom two have read gives COUNT 1, so WasRead 0. Messages
                // received by the current user always get 1. Rows come newest first, and Employees
                // is inner-joined, so a message whose sender has no Employees row is dropped.
                string sql = @"
            SELECT 
                m.*,
                e.Name AS SenderName,
                CASE 
                    -- Se a mensagem foi enviada pelo usuário atual, verificamos se foi lida
                    WHEN m.idEmployeeWhoSent = @CurrentUserId THEN
                        CASE WHEN (
                            -- Se não existir nenhum participante que ainda não leu a mensagem, considerar como lida
                            SELECT COUNT(*)
                            FROM ChatConversationParticipants p
                            WHERE p.idChatConversations = m.idChatConversations
                            AND p.idEmployee <> @CurrentUserId
                            AND p.deletedAt IS NULL
                            AND NOT EXISTS (
                                SELECT 1
                                FROM ChatMessageReads r
                                WHERE r.idChatMessages = m.id
                                AND r.idEmployee = p.idEmployee
                                AND r.deletedAt IS NULL
                            )
                        ) = 0 THEN 1 ELSE 0 END
                    -- Se a mensagem foi recebida pelo usuário atual, consideramos como lida
                    ELSE 1
                END AS WasRead
            FROM ChatMessages m
            INNER JOIN Employees e ON m.idEmployeeWhoSent = e.IdEmployees
            WHERE m.IdChatConversations = @IdConversation AND m.DeletedAt IS NULL
            ORDER BY m.SendDate DESC
            OFFSET {0} ROWS
            FETCH NEXT {1} ROWS ONLY";


                // skip and take are ints, formatted into OFFSET and FETCH; skip 20, take 10
                // returns the 21st to 30th newest messages.
                sql = string.Format(sql, skip, take);
                return GenericRepository.QueryCustom<ChatMessageDto>(sql, new
                {
                    IdConversation = idConversation,
                    CurrentUserId = IdEmployees
                }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao obter mensagens da conversa", ex);
            }
        }

        #endregion


        #region SaveChatMessage
        public Guid SaveChatMessage(Guid idConversation, Guid idEmployeeSender, string content)
        {
            try
            {
                // Id is not set here; the value returned later is whatever Id the object holds
                // after Insert.
                ChatMessageDto message = new ChatMessageDto
                {
                    IdChatConversations = idConversation,
                    IdEmployeeWhoSent = idEmployeeSender,
                    Content = content,
                    SendDate = DateTime.Now
                };

                bool success = GenericRepository.Insert(message);
                // A false insert is turned into an exception so the conversation timestamp below
                // is never touched for a message that was not stored.
                if (!success)
                    throw new Exception("Erro ao inserir mensagem");

                // Atualiza a data da última mensagem na conversa
                var conversation = GenericRepository.Get<ChatConversationDto>(idConversation);
                // A missing conversation is tolerated: the message is still saved and its Id
                // returned.
                if (conversation != null)
                {
                    conversation.LastMessageAt = DateTime.Now;
                    conversation.UpdatedAt = DateTime.Now;
                    // The Update result is ignored, so a failed timestamp update does not fail the
                    // send.
                    GenericRepository.Update(conversation);
                }

                return message.Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar mensagem", ex);
            }
        }

        #endregion


        #region MarkChatMessageAsRead
        public bool MarkChatMessageAsRead(Guid idMessage, Guid idEmployee)
        {
            try
            {
                // Verifica se já existe um registro de leitura
                string sql = @"
            SELECT COUNT(1) as Count
            FROM ChatMessageReads
            WHERE IdChatMessages = @IdMessage AND idEmployee = @idEmployee";

                var result = GenericRepository.QueryCustom<dynamic>(sql, new
                {
                    IdMessage = idMessage,
                    idEmployee = idEmployee
                }).FirstOrDefault();

                // Count is the SQL alias read through dynamic; a null row is treated as not read.
                bool alreadyRead = result != null && result.Count > 0;

                // Returning early keeps one read row per message and employee for calls made
                // through this method.
                if (alreadyRead)
                    return true; // Já foi marcada como lida

                // Adiciona registro de leitura
                ChatMessageReadDto readReceipt = new ChatMessageReadDto
                {
                    IdChatMessages = idMessage,
                    IdEmployee = idEmployee,
                    ReadAt = DateTime.Now
                };

                return GenericRepository.Insert(readReceipt);
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao marcar mensagem como lida", ex);
            }
        }

        #endregion


        #region MarkAllConversationMessagesAsRead
        public bool MarkAllConversationMessagesAsRead(Guid idConversation, Guid idEmployee)
        {
            try
            {
                // Obtém todas as mensagens não lidas da conversa
                string sql = @"
            SELECT m.*
            FROM ChatMessages m
            LEFT JOIN ChatMessageReads r ON m.Id = r.IdChatMessages AND r.idEmployee = @idEmployee
            WHERE m.IdChatConversations = @IdConversation 
            AND m.DeletedAt IS NULL 
            AND r.Id IS NULL";

                var unreadMessages = GenericRepository.QueryCustom<ChatMessageDto>(sql, new
                {
                    IdConversation = idConversation,
                    idEmployee = idEmployee
                });

                // Starts true so a conversation with no unread messages reports success.
                bool success = true;

                // Marca cada mensagem como lida
                foreach (var message in unreadMessages)
                {
                    ChatMessageReadDto readReceipt = new ChatMessageReadDto
                    {
                        IdChatMessages = message.Id,
                        IdEmployee = idEmployee,
                        ReadAt = DateTime.Now
                    };

                    bool messageMarked = GenericRepository.Insert(readReceipt);
                    // A failed insert does not stop the loop; the remaining messages are still
                    // marked, and only the final result reports the failure.
                    if (!messageMarked)
                        success = false; // Rastrear falhas, mas continuar processando outras mensagens
                }

                return success;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao marcar mensagens da conversa como lidas", ex);
            }
        }

        #endregion


        #region GetUnreadMessagesCount
        public int GetUnreadMessagesCount(Guid idConversation, Guid idEmployee)
        {
            try
            {
                // Same anti-join as above, but the employee's own messages are excluded, so
                // sending a message never raises the sender's unread count.
                string sql = @"
            SELECT COUNT(m.Id) as Count
            FROM ChatMessages m
            LEFT JOIN ChatMessageReads r ON m.Id = r.IdChatMessages AND r.idEmployee = @idEmployee
            WHERE m.IdChatConversations = @IdConversation 
            AND m.idEmployeeWhoSent <> @idEmployee
            AND m.DeletedAt IS NULL 
            AND r.Id IS NULL";

                var result = GenericRepository.QueryCustom<dynamic>(sql, new
                {
                    IdConversation = idConversation,
                    idEmployee = idEmployee
                }).FirstOrDefault();

                // A null row yields 0; otherwise the dynamic Count is cast to int.
                return result != null ? (int)result.Count : 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao contar mensagens não lidas", ex);
            }
        }

        #endregion


        #region GetTotalUnreadMessagesCount
        public int GetTotalUnreadMessagesCount(Guid idEmployee)
        {
            try
            {
                // Sums unread messages across every conversation in which the employee is an
                // active participant; conversations they were removed from drop out through
                // p.DeletedAt, and their own messages are excluded as in the per-conversation
                // count.
                string sql = @"
            SELECT COUNT(m.Id) as Count
            FROM ChatMessages m
            INNER JOIN ChatConversationParticipants p 
                ON m.IdChatConversations = p.IdChatConversations AND p.idEmployee = @idEmployee
            LEFT JOIN ChatMessageReads r 
                ON m.Id = r.IdChatMessages AND r.idEmployee = @idEmployee
            WHERE m.idEmployeeWhoSent <> @idEmployee
            AND m.DeletedAt IS NULL 
            AND p.DeletedAt IS NULL
            AND r.Id IS NULL";

                var result = GenericRepository.QueryCustom<dynamic>(sql, new { idEmployee = idEmployee }).FirstOrDefault();

                return result != null ? (int)result.Count : 0;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao contar total de mensagens não lidas", ex);
            }
        }

        #endregion


        #region GetChatMessageAttachments
        public List<ChatAttachmentDto> GetChatMessageAttachments(Guid idMessage)
        {
            try
            {
                string sql = @"
            SELECT *
            FROM ChatAttachments
            WHERE IdChatMessages = @IdMessage AND DeletedAt IS NULL";

                // Returns an empty list when the message has no live attachments.
                return GenericRepository.QueryCustom<ChatAttachmentDto>(sql, new { IdMessage = idMessage }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao obter anexos da mensagem", ex);
            }
        }

        #endregion


        #region SaveChatAttachment
        /// <summary>
        /// fileSize is stored as passed and is not checked against fileBytes.Length.
        /// </summary>
        public Guid SaveChatAttachment(Guid idMessage, string fileName, byte[] fileBytes, int fileSize, string fileType)
        {
            try
            {
                ChatAttachmentDto attachment = new ChatAttachmentDto
                {
                    IdChatMessages = idMessage,
                    FileName = fileName,
                    FileBytes = fileBytes,
                    FileSize = fileSize,
                    FileType = fileType
                };

                bool success = GenericRepository.Insert(attachment);
                // A false insert becomes an exception, wrapped below as "Erro ao salvar anexo da
                // mensagem", so callers never receive an Id for an unsaved attachment.
                if (!success)
                    throw new Exception("Erro ao inserir anexo");

                return attachment.Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao salvar anexo da mensagem", ex);
            }
        }

        #endregion


        #region SearchChatConversations
        public List<ChatConversationDto> SearchChatConversations(Guid idEmployee, string searchTerm)
        {
            try
            {
                // p1 limits results to conversations where the searcher is an active participant;
                // p2 and e fan out to one row per participant so the term can match a participant
                // name, and DISTINCT folds those rows back to one per conversation. p2 has no
                // DeletedAt filter, so removed participants and the searcher's own name can also
                // match. Searching "Ana" finds a conversation named "Projeto" if any participant's
                // name contains "Ana".
                string sql = @"
            SELECT DISTINCT c.*
            FROM ChatConversations c
            INNER JOIN ChatConversationParticipants p1 ON c.Id = p1.IdChatConversations
            LEFT JOIN ChatConversationParticipants p2 ON c.Id = p2.IdChatConversations
            LEFT JOIN Employees e ON p2.idEmployee = e.idEmployees
            WHERE p1.idEmployee = @idEmployee
            AND p1.DeletedAt IS NULL AND c.DeletedAt IS NULL
            AND (
                c.Name LIKE '%' + @SearchTerm + '%'
                OR e.Name LIKE '%' + @SearchTerm + '%'
            )
            ORDER BY c.LastMessageAt DESC";

                // The term is bound as a parameter and wrapped in % on the SQL side, so an empty
                // term matches every conversation of the employee.
                return GenericRepository.QueryCustom<ChatConversationDto>(sql, new
                {
                    IdEmployee = idEmployee,
                    SearchTerm = searchTerm
                }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar conversas", ex);
            }
        }

        #endregion


        #region SearchChatMessages
        public List<ChatMessageDto> SearchChatMessages(Guid idEmployee, string searchTerm)
        {
            try
            {
                // Matching is a substring LIKE on Content across every conversation the employee
                // actively participates in, newest first, with no paging.
                string sql = @"
            SELECT m.*
            FROM ChatMessages m
            INNER JOIN ChatConversationParticipants p ON m.IdChatConversations = p.IdChatConversations
            WHERE p.idEmployee = @idEmployee
            AND p.DeletedAt IS NULL AND m.DeletedAt IS NULL
            AND m.Content LIKE '%' + @SearchTerm + '%'
            ORDER BY m.SendDate DESC";

                return GenericRepository.QueryCustom<ChatMessageDto>(sql, new
                {
                    IdEmployee = idEmployee,
                    SearchTerm = searchTerm
                }).ToList();
            }
            catch (Exception ex)
            {
                throw new Exception("Erro ao buscar mensagens", ex);
            }
        }

        #endregion


        #region CreatePrivateConversation
        /// <summary>
        /// Creates a new private conversation between two employees
        /// </summary>
        /// <param name="conversationName">The name of the conversation</param>
        /// <param name="idEmployeeCurrent">ID of the first participant (creator)</param>
        /// <param name="idEmployeeTarget">ID of the second participant</param>
        /// <returns>The ID of the newly created conversation</returns>
        public Guid CreatePrivateConversation(string conversationName, Guid idEmployeeCurrent, Guid idEmployeeTarget)
        {
            // Any failure in any step is swallowed and reported as Guid.Empty, so callers must
            // check for it; steps already completed before the failure are not undone here.
            try
            {
                // Create the new conversation
                ChatConversationDto conversation = new ChatConversationDto
                {
                    Id = Guid.NewGuid(),
                    Name = conversationName,
                    IsGroup = false,
                    IdEmployeeWhoCreated = idEmployeeCurrent,
                    CreatedAt = DateTime.Now,
                    LastMessageAt = DateTime.Now
                };

                // The Id is generated before saving so both participant rows can reference it
                // without reading it back.
                AddChatConversationDto(conversation);

                // Add current employee as participant
                ChatConversationParticipantDto participant1 = new ChatConversationParticipantDto
                {
                    Id = Guid.NewGuid(),
                    IdChatConversations = conversation.Id,
                    IdEmployee = idEmployeeCurrent,
                    IsAdmin = true,
                    JoinDate = DateTime.Now,
                    CreatedAt = DateTime.Now
                };

                // Add target employee as participant
                ChatConversationParticipantDto participant2 = new ChatConversationParticipantDto
                {
                    Id = Guid.NewGuid(),
                    IdChatConversations = conversation.Id,
                    IdEmployee = idEmployeeTarget,
                    IsAdmin = false,
                    JoinDate = DateTime.Now,
                    CreatedAt = DateTime.Now
                };

                // Save both participants
                AddChatConversationParticipantDto(participant1);
                // Both participants are added only after the conversation row; the creator is
                // admin and the target is not.
                AddChatConversationParticipantDto(participant2);

                return conversation.Id;
            }
            catch (Exception)
            {
                return Guid.Empty;
            }
        }
        #endregion

        public bool SetDefaultParameters()
        {
            // SET DATEFORMAT ymd makes SQL Server read the 'yyyy-MM-dd HH:mm:ss' literal as year,
            // month, day. There is no WHERE clause, so every row in Parameters has value reset to
            // defaultValue and gets the same updatedAt.
            string sql = "SET DATEFORMAT ymd " +
                        "UPDATE [Parameters] " +
                        "SET value = defaultValue, updatedAt = '" + SharedUtils.DateTimeNowToString("yyyy-MM-dd HH:mm:ss", false) + "' ";

            // Unlike the chat methods, this call has no try block, so any exception reaches the
            // caller unwrapped.
            return GenericRepository.UpdateDeleteCustom(sql, "idParameters", "Parameters", "");
        }


    }
}
