/*
 * Fixed lookup of authentication-path rules that pairs integer keys 0 to 2 with Portuguese labels.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace time.track.logic.Dtos
{
    public class AuthenticationPathRuleDto
    {
        /// <summary>
        /// Each call builds a fresh three-entry list in key order, so changes made to one result
        /// never reach another call.
        /// </summary>
        public static List<AuthenticationPathRuleDto> GetData() =>
            new()
            {
                    new AuthenticationPathRuleDto
                    {
                            Id = 0,
                            Name = "Ordem"
                    },
                    new AuthenticationPathRuleDto
                    {
                            Id = 1,
                            Name = "Movimentos pares"
                    },
                    new AuthenticationPathRuleDto
                    {
                            Id = 2,
                            Name = "Movimentos de saída"
                    }
            };

        /// <summary>
        /// A new instance defaults to 1, which matches the second GetData entry rather than key 0.
        /// </summary>
        [Key] public int Id { get; set; } = 1;

        public string Name { get; set; } = string.Empty;
    }
}
