/*
 * Sets up the folder browser used to pick the application folder, giving it a localized prompt and
 * starting it at the My Computer level.
 */
using BradeBex.Localization;

namespace BradeBex.General
{
    /// <summary>
    /// Folder picker for the site options' ApplicationFolder.
    /// </summary>
    public class FolderNameEditor : System.Windows.Forms.Design.FolderNameEditor
    {
        protected override void InitializeDialog(FolderBrowser folderBrowser)
        {
            folderBrowser.Description = Resources.GetString("Options_Description_ApplicationFolder");
            folderBrowser.StartLocation = FolderBrowserFolder.MyComputer;
        }
    }
}
