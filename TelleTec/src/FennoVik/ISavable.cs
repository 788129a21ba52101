/*
 * Declares a contract pairing SaveSettings with LoadSettings for persisting settings.
 */
namespace FennoVik
{
    public interface ISavable
    {
        void SaveSettings();
        void LoadSettings();
    }



}
