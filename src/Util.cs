// The namespace that Ghost, Human_Obj and Humans name with "using Util;"; nothing in it is called.
namespace Util
{
}
