/*
 * Menu entry that nests child entries through SubItems, forming a tree. Every string starts empty
 * and SubItems starts as an empty list, so a new item has no null members.
 */
using System.Collections.Generic;

namespace time.track.logic.Dtos
{
    public class MenuItem
    {
        public string Id { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
        public string Icon { get; set; } = string.Empty;
        public string IconSelected { get; set; } = string.Empty;
        public string Url { get; set; } = string.Empty;
        public string Roles { get; set; } = string.Empty;
        public bool IsSeparator { get; set; } = false;
        public List<MenuItem> SubItems { get; set; } = new List<MenuItem>();
    }
}
