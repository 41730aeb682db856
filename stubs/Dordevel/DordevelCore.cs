// Stand-in for the maker's services plugin namespace Dordevel.Core: WikiPopup imports it and uses nothing from it.
namespace Dordevel.Core
{
}
