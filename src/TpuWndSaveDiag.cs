/*
 * Lets the user choose a file name and folder for a system diagnostics archive and saves the
 * archive on the controller. When data initialization finishes, the form shows a shared 64×64 icon
 * and prefills the name with SysDiagnosticsData and the folder with the controller's translated
 * %TEMP% path. Tapping either field opens the shared alpha pad, tagged with the field it edits,
 * and TpuPopupFinished writes an OK result back into that field. The Save shortcut captures both
 * texts and runs SaveSystemDiagnostics on a thread-pool thread. That method creates the folder if
 * needed, starts the save, polls until it finishes and posts each outcome to the UI thread through
 * BeginInvoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Paint;
using DRAVEVIO.Robotics.Paint.Controller.IRC5;
using DRAVEVIO.Robotics.Paint.Logging;
using DRAVEVIO.Robotics.Paint.TPU;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.TPU.Controls.Internal;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis
{
    public class TpuWndSaveDiag : TpuWindowBaseRobot
    {
        #region Private Constants
        /// <summary>
        /// Default file name stem; the .tar extension is added when saving.
        /// </summary>
        private const string SYS_DIAGNOSTICS_DATA = "SysDiagnosticsData";
        #endregion

        #region Private Fields
        private IContainer components;
        private TpuLabel lblFileName;
        private TpuPadEdit padEditFileName;
        private TpuLabel lblFolder;
        private TpuPadEdit padEditFolder;
        private TpuLabel lblInformation;
        private TpuPictureBox pbImage;
        /// <summary>
        /// Static, so every instance shares it; the first constructor fills it.
        /// </summary>
        private static System.Windows.Forms.ImageList _imageList;
        #endregion
        #region Constructor
        public TpuWndSaveDiag() 
        {
            InitializeComponent();
            // Only the first constructed instance loads the image list; later instances reuse the
            // shared one.
            if (_imageList == null)
            {
                FillImageLists();
            }
        }
        #endregion
        #region OnInitializeComponents
        private void FillImageLists()
        {
            try
            {
                // _imageList is assigned before the bitmap is added, so a failed load still leaves
                // it non-null and later constructors do not retry. The exception is logged rather
                // than thrown out of the constructor.
                _imageList = new System.Windows.Forms.ImageList();
                _imageList.ImageSize = new System.Drawing.Size(64, 64);
                _imageList.Images.Add(new Bitmap(TpuControlBase.ResourceFolder + @"MedicalBag64.gif"));
            }
            catch (Exception exception)
            {
                Log.Exception(exception);
            }
        }

        #endregion
        #region TpuInitializeDataFinished
        protected override void TpuInitializeDataFinished(object data)
        {
            base.TpuInitializeDataFinished(data);
            // Uses the single image that FillImageLists adds.
            pbImage.Image = _imageList.Images[0];
            pbImage.TpuInvalidate();
            padEditFileName.Text = SYS_DIAGNOSTICS_DATA;
            padEditFileName.Invalidate();
            // The default folder is the same translated %TEMP% path that the robot diagnosis
            // window offers.
            padEditFolder.Text = this.Controller.TranslatePath("%TEMP%");
            padEditFolder.Invalidate();
         
        }
        #endregion
        #region OnTpuCommand
        /// <summary>
        /// Event notification that a shortcut button has been pressed 
        /// </summary>
        /// <param name="sender">Pressed shortcut</param>
        public override void OnTpuCommand(TpuShortcutBar.TpuShortcut sender)
        {
            base.OnTpuCommand(sender);
            switch (sender.ID)
            {
                case "Save":
                    {
                        // Both texts are read here on the UI thread and captured, so the worker
                        // thread never touches the controls.
                        string fileName = padEditFileName.Text;
                        string folder = padEditFolder.Text;
                        // Runs on a pool thread because SaveSystemDiagnostics blocks while it
                        // polls the controller.
                        ThreadPool.QueueUserWorkItem((data) =>
                        {
                            SaveSystemDiagnostics(folder, fileName);
                        });
                        break;
                    }
            }
        }
        #endregion
        #region SaveSystemDiagnostics
        private void SaveSystemDiagnostics(string folder, string fileName)
        {
            bool failed = false;
            // An empty folder or file name skips every controller call and goes straight to the
            // failure message.
            if (folder.Length < 1 || fileName.Length < 1 ) 
            {
                failed = true;
            }
            else
            {
                if (!folder.EndsWith("/"))
                {
                    folder += "/";
                }
                // A missing folder is created before saving; for example, folder "x" and the
                // default name give "x/SysDiagnosticsData.tar".
                if (!Controller.FileServices.DirectoryExists(folder)) 
                {
                    Controller.FileServices.CreateDirectory(folder);
                }
                if (Controller.SaveSystemDiagnostics(folder + fileName + ".tar"))
                {
                    // BeginInvoke hands the message to the UI thread without waiting, because this
                    // method runs on a pool thread.
                    BeginInvoke(new Handler<string, enumIndicatorType>(TpuShowMessage),
                                string.Format(GetString("SavingSystemDiagnostics"), folder + fileName + ".tar"),
                                enumIndicatorType.Running);

                    // Polls every 250 ms with no timeout until the controller reports that the
                    // diagnostics are finished.
                    while (!Controller.GetDiagnosticsInfoStatusFinished())
                    {
                        Thread.Sleep(250);
                    }
                    BeginInvoke(new Handler<string, enumIndicatorType>(TpuShowMessage),
                                GetString("SystemDiagnosticsFinished"),
                                enumIndicatorType.Ok);
                }
                else
                {
                    failed = true;
                }
            }
            // A single failure path covers both empty input and a false return from the
            // controller, so the Stop message is shown once.
            if (failed)
            {
                BeginInvoke(new Handler<string, enumIndicatorType>(TpuShowMessage), 
                            GetString("SystemDiagnosticsFailed"), 
                            enumIndicatorType.Stop);
            }
        }
        #endregion
        #region Enter events
        private void padEditFileName_OnEnter(TpuPadEdit sender)
        {

            TpuPopupAlphaPad popup = TpuPopupAlphaPad.Instance;
            popup.Text = lblFileName.Text;
            popup.Value = sender.Text;
            // The Tag tells TpuPopupFinished which field the shared alpha pad's result belongs to.
            popup.Tag = "FileName";
            TpuShowPopup(popup);
        }

        private void padEditFolder_OnEnter(TpuPadEdit sender)
        {
            TpuPopupAlphaPad popup = TpuPopupAlphaPad.Instance;
            popup.Text = lblFolder.Text;
            popup.Value = sender.Text;
            popup.Tag = "Folder";
            TpuShowPopup(popup);
        }

        #endregion

        #region TpuPopupFinished
        protected override void TpuPopupFinished(TpuPopupBase tpuPopup)
        {
            base.TpuPopupFinished(tpuPopup);

            //
            // Popup == null --> cancel
            // DialogResult = OK --> use result else ignore
            //
            TpuPopupAlphaPad popup = tpuPopup as TpuPopupAlphaPad;
            // Popups of other types, or without a string Tag, are ignored, and a non-OK result
            // leaves both fields unchanged.
            if (popup != null && popup.Tag is string)
            {
                if (popup.DialogResult != DialogResult.OK) return;
                // A tag that matches neither case changes nothing.
                switch ((string)popup.Tag)
                {
                    case "FileName":
                        {
                            padEditFileName.Text = popup.Value;
                            padEditFileName.TpuInvalidate();
                            break;
                        }
                    case "Folder":
                        {
                            padEditFolder.Text = popup.Value;
                            padEditFolder.TpuInvalidate();
                            break;
                        }
                }
            }
        }
        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on explicit disposal; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Visual GUI
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            lblFileName = new TpuLabel();
            padEditFileName = new TpuPadEdit();
            lblFolder = new TpuLabel();
            padEditFolder = new TpuPadEdit();
            lblInformation = new TpuLabel();
            pbImage = new TpuPictureBox();
            SuspendLayout();
            // 
            // lblFileName
            // 
            lblFileName.Alignment = System.Drawing.StringAlignment.Near;
            lblFileName.BorderFrame = BorderFrame.None;
            lblFileName.DoubleBuffered = false;
            lblFileName.LineAlignment = System.Drawing.StringAlignment.Near;
            lblFileName.Location = new System.Drawing.Point(91, 57);
            lblFileName.Name = "lblFileName";
            lblFileName.Size = new System.Drawing.Size(226, 20);
            lblFileName.TabIndex = 2;
            lblFileName.Text = "File name:";
            lblFileName.Transparent = true;
            // 
            // padEditFileName
            // 
            padEditFileName.BorderFrame = BorderFrame.None;
            padEditFileName.DoubleBuffered = true;
            padEditFileName.Location = new System.Drawing.Point(91, 83);
            padEditFileName.Name = "padEditFileName";
            padEditFileName.Password = false;
            padEditFileName.SelectionArrows = false;
            padEditFileName.Size = new System.Drawing.Size(226, 20);
            padEditFileName.TabIndex = 3;
            padEditFileName.Transparent = false;
            padEditFileName.OnEnter += new Handler<TpuPadEdit>(padEditFileName_OnEnter);
            // 
            // lblFolder
            // 
            lblFolder.Alignment = System.Drawing.StringAlignment.Near;
            lblFolder.BorderFrame = BorderFrame.None;
            lblFolder.DoubleBuffered = false;
            lblFolder.LineAlignment = System.Drawing.StringAlignment.Near;
            lblFolder.Location = new System.Drawing.Point(91, 109);
            lblFolder.Name = "lblFolder";
            lblFolder.Size = new System.Drawing.Size(226, 20);
            lblFolder.TabIndex = 4;
            lblFolder.Text = "Folder:";
            lblFolder.Transparent = true;
            // 
            // padEditFolder
            // 
            padEditFolder.BorderFrame = BorderFrame.None;
            padEditFolder.DoubleBuffered = true;
            padEditFolder.Location = new System.Drawing.Point(91, 135);
            padEditFolder.Name = "padEditFolder";
            padEditFolder.Password = false;
            padEditFolder.SelectionArrows = false;
            padEditFolder.Size = new System.Drawing.Size(226, 20);
            padEditFolder.TabIndex = 5;
            padEditFolder.Transparent = false;
            padEditFolder.OnEnter += new Handler<TpuPadEdit>(padEditFolder_OnEnter);
            // 
            // lblInformation
            // 
            lblInformation.Alignment = System.Drawing.StringAlignment.Near;
            lblInformation.BorderFrame = BorderFrame.None;
            lblInformation.DoubleBuffered = false;
            lblInformation.LineAlignment = System.Drawing.StringAlignment.Near;
            lblInformation.Location = new System.Drawing.Point(3, 3);
            lblInformation.Name = "lblInformation";
            lblInformation.Size = new System.Drawing.Size(314, 48);
            lblInformation.TabIndex = 0;
            lblInformation.Text = "Information about the current state of your system will be gathered and stored on the controller.";
            lblInformation.Transparent = true;
            // 
            // pbImage
            // 
            pbImage.BackColor = System.Drawing.Color.White;
            pbImage.BorderFrame = BorderFrame.None;
            pbImage.DoubleBuffered = false;
            pbImage.Image = null;
            pbImage.Location = new System.Drawing.Point(12, 83);
            pbImage.Name = "pbImage";
            pbImage.Scale = true;
            pbImage.Size = new System.Drawing.Size(64, 64);
            pbImage.TabIndex = 1;
            pbImage.Text = "tpuPictureBox1";
            pbImage.Transparent = false;
            // 
            // TpuWndSaveDiag
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            BackColor = System.Drawing.Color.White;
            Controls.Add(pbImage);
            Controls.Add(padEditFolder);
            Controls.Add(lblFolder);
            Controls.Add(padEditFileName);
            Controls.Add(lblInformation);
            Controls.Add(lblFileName);
            Name = "TpuWndSaveDiag";
            Size = new System.Drawing.Size(320, 192);
            ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}
