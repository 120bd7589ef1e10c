// Stands in for Xamarin.Forms.Internals (not served as a package here): the app imports the namespace but calls nothing in it.
namespace Xamarin.Forms.Internals
{
    static class NamespaceMarker
    {
    }
}
