/*
 * Builds a resource dictionary whose entries come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WiFiControllerXamarinFormsProto
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Icons : ResourceDictionary
    {
        public Icons()
        {
            // Loads the paired XAML; without this call, the dictionary has no entries.
            InitializeComponent();
        }
    }
}
