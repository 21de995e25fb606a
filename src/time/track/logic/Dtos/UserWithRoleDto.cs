/*
 * Pairs one user row with its role row, both null by default.
 */
using time.track.logic.Dtos;

namespace time.track.logic.Dtos
{
    public class UserWithRoleDto
    {
        public UserDto User { get; set; }
        public RoleDto Role { get; set; }
    }
}
