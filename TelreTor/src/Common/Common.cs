/*
 * Declares two enums nested in one class, GlowStatus and Jumper, whose members take the values 0,
 * 1, 2 and so on in declaration order.
 */
namespace TelreTor.Common
{
    public class Common
    {
        public enum GlowStatus
        {
            NotConnected,
            Connected,
            ReadyToPlay_Log,
            ReadyToPlay_Remote
        }

        /// <summary>
        /// 0 - IsNotJumping
        /// 1 - IsJumpingAhead
        /// 2 - IsJumpingBack
        /// </summary>
        public enum Jumper
        {
            IsNotJumping,
            IsJumpingAhead,
            IsJumpingBack
        }
    }
}
