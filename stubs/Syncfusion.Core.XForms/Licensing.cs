// Stand-in for Syncfusion's licence registration, which no registry serves here. It takes the key
// and accepts none as valid: the licence check stays in force and no key is made.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            System.Diagnostics.Debug.WriteLine("Syncfusion licence: the key given is not valid.");
        }
    }
}
