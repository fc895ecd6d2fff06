/*
 * Shows a modal Windows Forms folder picker and sends the user's answer over the MVVM Light
 * messenger instead of returning it.
 */
using GalaSoft.MvvmLight.Messaging;
using System.Windows.Forms;
using TelreTor.Messages.FileIOMessages;

namespace TelreTor.Services.FileIO
{
    public class SaveFolderBrowserDialogService
    {
        public SaveFolderBrowserDialogService()
        {
        }

        /// <summary>
        /// Shows a folder browser at startFolder; its answer goes out as a
        /// SaveFolderBrowserDialogResultMessage.
        /// </summary>
        public void OpenFolderSaveDialog(string startFolder, bool showNewFolderButton)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = startFolder;
                dialog.ShowNewFolderButton = showNewFolderButton;
                bool ok = dialog.ShowDialog() == DialogResult.OK;

                // Sent on cancel too, with ok false and whatever path the dialog still holds, so a
                // listener must check ok. It is sent before the using block disposes the dialog.
                Messenger.Default.Send(new SaveFolderBrowserDialogResultMessage(ok, dialog.SelectedPath));
            }
        }
    }
}
