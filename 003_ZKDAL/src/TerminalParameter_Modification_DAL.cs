/*
 * Declares TerminalParameter_Modification_DAL as an empty public class with no members.
 */
using ZK_Entity;

namespace ZK_DAL
{
    public class TerminalParameter_Modification_DAL
    {
    }
}
