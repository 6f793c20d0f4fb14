/*
 * Declares per-world local storage of named text and JSON entries, with existence checks, name
 * listing, used-space reporting and full clearing.
 */
namespace RaldaVio.Bridge.LocalStorage
{
    public interface IDorranixWorldsLocalStorage
    {
        string ReadText(string fileName, bool usePlainText = false);
        bool WriteText(string fileName, string text, bool usePlainText = false);
        bool DeleteText(string fileName);
        bool TextExists(string fileName);
        string[] GetAllTextNames();
        /// <summary>
        /// T needs a parameterless constructor; usePlainText defaults to false, as on the other
        /// read and write methods.
        /// </summary>
        T ReadJson<T>(string fileName, bool usePlainText = false) where T : new();
        bool WriteJson(string fileName, object data, bool usePlainText = false);
        bool DeleteJson(string fileName);
        bool JsonExists(string fileName);
        string[] GetAllJsonNames();
        long GetUsedSpaceBytes();
        void ClearAllData();
    }
}
