// Stand-in for the uLib library that Crypto imports, which can't be had here. Nothing of it is used:
// this only gives the namespace a type, so that the import compiles.
namespace uLib
{
    internal static class Namespace
    {
    }
}
