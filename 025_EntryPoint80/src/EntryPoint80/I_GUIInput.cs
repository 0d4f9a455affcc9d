/*
 * Declares string-array queries on an input string. These are directory, file and subdirectory
 * lists, a list that also takes an SQL string, and an AVI list bounded by start, end and interval.
 * Two void setters, setFileSegment and setAccessSegment, each sit beside eight getters, for ID,
 * name, path, absolute path, X, Y, W and H. All of those getters return strings, so coordinates
 * come back as text.
 */
namespace Peldador.TransApplet80.EntryPoint80
{
    public interface I_GUIInput
    {
        string[] getDirList(string sInput);
        string[] getFileList(string sInput);
        string[] getSubDirList(string sInput);
        void setFileSegment(string sInput);
        string[] getFileSegmentID();
        string[] getFileSegmentName();
        string[] getFileSegmentPath();
        string[] getFileSegmentAbsolutePath();
        string[] getFileSegmentX();
        string[] getFileSegmentY();
        string[] getFileSegmentW();
        string[] getFileSegmentH();
        string[] getAccessList(string sInput, string sSQL);
        void setAccessSegment(string sInput, string sSQL);
        string[] getAccessSegmentID();
        string[] getAccessSegmentName();
        string[] getAccessSegmentPath();
        string[] getAccessSegmentAbsolutePath();
        string[] getAccessSegmentX();
        string[] getAccessSegmentY();
        string[] getAccessSegmentW();
        string[] getAccessSegmentH();
        string[] getAVIList(string sInput, int start, int end, int interval);
    }
}
