/*
 * Reads the first processor's ID through WMI, writes it to a text file beside the executable, then
 * reads that file back and compares the two. Main drives the sequence: GetHWID, then
 * SaveHWIDToFile, then GetSavedHWID, all sharing the path built from Application.StartupPath and
 * HWID_FILE_NAME. The save must come before the read, or GetSavedHWID finds no file and returns
 * null.
 */
using System.IO;
using System.Management;
using System.Windows.Forms;

namespace Demo
{
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components;
        private const string HWID_FILE_NAME = "hwid.txt";
        public Form1()
        {
            InitializeComponent();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Text = "Form1";
        }
        static void Main(string[] args)
        {
            string hWID = GetHWID();
            SaveHWIDToFile(hWID);
            string savedFile = Path.Combine(Application.StartupPath, HWID_FILE_NAME);
            MessageBox.Show($"The HWID: {hWID} has been saved to the location on the computer: {savedFile}. Feel free to try this demo as you wish.", "Demo");
            string savedHWID = GetSavedHWID();
            // A null from a missing file makes this false, so the second message is skipped.
            if (hWID == savedHWID)
            {
                MessageBox.Show("Congrats! If you see this means this demo works. For the full experience, contact the program developer", "Demo");
            }
        }
        static string GetHWID()
        {
            // This value is kept only when WMI reports no processor instances.
            string hwid = "Unknown";
            ManagementClass mc = new ManagementClass("win32_processor");
            foreach (ManagementObject mo in mc.GetInstances())
            {
                hwid = mo.Properties["processorID"].Value.ToString();
                // Stops after the first instance, so a machine with several processors yields one
                // ID.
                break;
            }
            return hwid;
        }
        static void SaveHWIDToFile(string hwid)
        {
            // Each run overwrites any existing file at this path.
            File.WriteAllText(Path.Combine(Application.StartupPath, HWID_FILE_NAME), hwid);
        }
        static string GetSavedHWID()
        {
            string savedFile = Path.Combine(Application.StartupPath, HWID_FILE_NAME);
            if (File.Exists(savedFile))
            {
                return File.ReadAllText(savedFile);
            }
            return null;
        }
    }
}
