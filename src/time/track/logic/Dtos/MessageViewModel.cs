/*
 * One chat message for display, with sender name, photo and read flag; no property has an
 * initializer.
 */
using System;

namespace time.track.logic.Dtos
{
    public class MessageViewModel
    {
        public string Id { get; set; }
        public string IdEmployeeWhoSent { get; set; }
        public string SenderName { get; set; }
        public string Content { get; set; }
        public DateTime SendDate { get; set; }
        public bool WasRead { get; set; }
        public string SenderPhotoUrl { get; set; }
    }
}
