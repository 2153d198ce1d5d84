// Stand-in for Lexic, a name-generator asset: the scripts only hold a field of this type.
namespace Lexic
{
    public class NameGenerator { }
}
