/*
 * Fixed lookup of authentication-path device types that pairs an integer key with a Portuguese
 * label.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    public class AuthenticationPathDeviceTypeDto
    {
        /// <summary>
        /// Builds a new list on every call, so callers may add or remove entries without affecting
        /// later calls.
        /// </summary>
        public static List<AuthenticationPathDeviceTypeDto> GetData() =>
            new()
            {
                    new AuthenticationPathDeviceTypeDto
                    {
                            Id = 0,
                            Name = "Terminal de controlo"
                    },
                    new AuthenticationPathDeviceTypeDto
                    {
                            Id = 1,
                            Name = "Terminal de movimentos"
                    }
            };

        /// <summary>
        /// A new instance defaults to 1, which matches the second GetData entry, not the first (0).
        /// </summary>
        [Key] public int Id { get; set; } = 1;

        public string Name { get; set; } = string.Empty;
    }
}
