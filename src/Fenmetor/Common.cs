// ObjectManager imports this namespace; nothing of it is used, so it only has to exist.
namespace Fenmetor.Common
{
}
