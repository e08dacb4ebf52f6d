/*
 * Contract for supplying the app's version number and build number as strings.
 */
namespace BelleRia.Classes
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
