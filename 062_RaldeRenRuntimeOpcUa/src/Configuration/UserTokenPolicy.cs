/*
 * Pairs a user token type with a session security policy; a new instance defaults to Anonymous and
 * None.
 */
namespace RaldeRen.Runtime.OpcUa.Configuration
{
    using NetCommands;
    public class UserTokenPolicy
    {
        [Order(7)]
        public UserTokenType TokenType { get; set; }

        [Order(9)]
        public SessionSecurityPolicy Policy { get; set; }
    }
}
