/*
 * Attachment metadata for display; the strings have no initializer and start null, while FileSize
 * starts at 0.
 */
namespace time.track.logic.Dtos
{
    public class AttachmentViewModel
    {
        public string Id { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string FileType { get; set; }
        public string FileUrl { get; set; }
    }
}
