// Stand-in for the Windows API Code Pack open dialog: it opens the plain Windows Forms folder dialog.
using System.Windows;
using System.Windows.Interop;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        Ok = 1,
        Cancel = 2
    }

    public class CommonOpenFileDialog
    {
        public string InitialDirectory { get; set; }
        public bool IsFolderPicker { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog(Window ownerWindow)
        {
            System.Windows.Forms.IWin32Window owner = null;
            if (ownerWindow != null)
            {
                owner = new System.Windows.Forms.NativeWindow();
                ((System.Windows.Forms.NativeWindow)owner).AssignHandle(new WindowInteropHelper(ownerWindow).Handle);
            }
            try
            {
                // This is always a folder browser, so IsFolderPicker is ignored and no file can be
                // picked, while the Code Pack shows the common file dialog.
                using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    dialog.SelectedPath = InitialDirectory ?? "";
                    if (dialog.ShowDialog(owner) != System.Windows.Forms.DialogResult.OK)
                    {
                        return CommonFileDialogResult.Cancel;
                    }
                    FileName = dialog.SelectedPath;
                    return CommonFileDialogResult.Ok;
                }
            }
            finally
            {
                if (owner != null)
                {
                    ((System.Windows.Forms.NativeWindow)owner).ReleaseHandle();
                }
            }
        }
    }
}
