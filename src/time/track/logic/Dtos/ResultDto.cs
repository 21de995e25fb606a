/*
 * Generic outcome wrapper with a success flag, an error message and type, and an optional payload
 * of type T; Success starts false.
 */
using time.track.utils.Enums;

namespace time.track.logic.Dtos
{
    public class ResultDto<T>
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; } = string.Empty;

        public ErrorType ErrorType { get; set; }

        public T? Data { get; set; }
    }
}
