/*
 * Declares the operations a client program uses against one printer. connect takes only the target
 * and returns a session handle, and every other member takes that same target plus the handle.
 * Collections are read by index: a count method is paired with a method that fills a
 * caller-created info object for positions 0 to count-1, as the example's loops do. Status is
 * available two ways, either both strings at once through ref parameters or one string per call.
 */
namespace PritaNo
{
    /// <summary>
    /// WaveClass interface, the calls a client program makes on CWaveClass.
    /// </summary>
    public interface IWaveClass
    {
        string connect(string target);
        /// <summary>
        /// Writes both values into the caller's variables instead of returning them. The example
        /// passes two locals initialised to null.
        /// </summary>
        void getStatus(string target, string sessionHandle, ref string printerStatus, ref string printerStatusReason);
        string getStatus(string target, string sessionHandle);
        string getStatusReason(string target, string sessionHandle);
        void getPrinterInfo(string target, string sessionHandle, CPrinterInfo printerInfo);
        int GetMarkerUnitCount(string target, string sessionHandle);
        /// <summary>
        /// MUINumber is the position counted from 0, so valid values run up to GetMarkerUnitCount
        /// minus one.
        /// </summary>
        void GetMUI(string target, string sessionHandle, CMarkerUnitInfo MUInfo, int MUINumber);
        int GetMediaFeederCount(string target, string sessionHandle);
        void GetMediaFeederInfo(string target, string sessionHandle, CMediaInfo mediaInfo, int mediaInfoNumber);
        int GetMediaCategoryCount(string target, string sessionHandle);
        void GetMediaCategoryInfo(string target, string sessionHandle, CMediaCategoryInfo mediaCategoryInfo, int mediaCategoryNumber);
        int GetMediaTypeCount(string target, string sessionHandle);
        void GetMediaTypeInfo(string target, string sessionHandle, CMediaTypeInfo mediaTypeInfo, int mediaTypeNumber);
        /// <summary>
        /// Returns the new type's key. The example passes that key straight to DeleteMediaType as
        /// mediaID.
        /// </summary>
        string CreateMediaType(string target, string sessionHandle, CNewMediaType newMediatype);
        string DeleteMediaType(string target, string sessionHandle, string mediaID);
        int GetMediaSizeCount(string target, string sessionHandle);
        void GetMediaSizeInfo(string target, string sessionHandle, CMediaSizeInfo mediaSizeInfo, int mediaSizeNumber);
        void disconnect(string target, string sessionHandle);
    }
}
