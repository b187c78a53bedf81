namespace BBFirmwareUpdater
{
    partial class Updater
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Updater));
            this.grpSensorInfo = new System.Windows.Forms.GroupBox();
            this.lblFirmwareData = new System.Windows.Forms.Label();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.tableSerial = new System.Windows.Forms.TableLayoutPanel();
            this.lblSerial = new System.Windows.Forms.Label();
            this.lblSerialData = new System.Windows.Forms.Label();
            this.tableModel = new System.Windows.Forms.TableLayoutPanel();
            this.lblModelData = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.grpSelectFile = new System.Windows.Forms.GroupBox();
            this.txtboxSelectedFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.pictureboxMarketing = new System.Windows.Forms.PictureBox();
            this.btnNextMarketingPicture = new System.Windows.Forms.Button();
            this.grpStatus = new System.Windows.Forms.GroupBox();
            this.txtboxDetails = new System.Windows.Forms.RichTextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnDetails = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.timerStatus = new System.Windows.Forms.Timer(this.components);
            this.timerFlash = new System.Windows.Forms.Timer(this.components);
            this.timerMP = new System.Windows.Forms.Timer(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.revertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.grpSensorInfo.SuspendLayout();
            this.tableSerial.SuspendLayout();
            this.tableModel.SuspendLayout();
            this.grpSelectFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxMarketing)).BeginInit();
            this.grpStatus.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSensorInfo
            // 
            this.grpSensorInfo.BackColor = System.Drawing.Color.Transparent;
            this.grpSensorInfo.Controls.Add(this.lblFirmwareData);
            this.grpSensorInfo.Controls.Add(this.lblFirmware);
            this.grpSensorInfo.Controls.Add(this.tableSerial);
            this.grpSensorInfo.Controls.Add(this.tableModel);
            this.grpSensorInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSensorInfo.ForeColor = System.Drawing.Color.White;
            this.grpSensorInfo.Location = new System.Drawing.Point(25, 32);
            this.grpSensorInfo.Margin = new System.Windows.Forms.Padding(3, 3, 22, 3);
            this.grpSensorInfo.Name = "grpSensorInfo";
            this.grpSensorInfo.Size = new System.Drawing.Size(714, 81);
            this.grpSensorInfo.TabIndex = 5;
            this.grpSensorInfo.TabStop = false;
            this.grpSensorInfo.Text = "Sensor Information";
            // 
            // lblFirmwareData
            // 
            this.lblFirmwareData.AutoSize = true;
            this.lblFirmwareData.BackColor = System.Drawing.Color.White;
            this.lblFirmwareData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmwareData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmwareData.ForeColor = System.Drawing.Color.Black;
            this.lblFirmwareData.Location = new System.Drawing.Point(446, 32);
            this.lblFirmwareData.MinimumSize = new System.Drawing.Size(2, 37);
            this.lblFirmwareData.Name = "lblFirmwareData";
            this.lblFirmwareData.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.lblFirmwareData.Size = new System.Drawing.Size(250, 37);
            this.lblFirmwareData.TabIndex = 5;
            this.lblFirmwareData.Text = "UPDATE_ME_T0.2.20140819.928374";
            this.lblFirmwareData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFirmware
            // 
            this.lblFirmware.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblFirmware.BackColor = System.Drawing.Color.White;
            this.lblFirmware.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFirmware.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFirmware.ForeColor = System.Drawing.Color.Black;
            this.lblFirmware.Location = new System.Drawing.Point(354, 32);
            this.lblFirmware.Margin = new System.Windows.Forms.Padding(5, 8, 5, 9);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(93, 37);
            this.lblFirmware.TabIndex = 2;
            this.lblFirmware.Text = "Firmware";
            this.lblFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableSerial
            // 
            this.tableSerial.BackColor = System.Drawing.Color.White;
            this.tableSerial.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableSerial.ColumnCount = 2;
            this.tableSerial.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 29.19708F));
            this.tableSerial.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70.80292F));
            this.tableSerial.Controls.Add(this.lblSerial, 0, 0);
            this.tableSerial.Controls.Add(this.lblSerialData, 1, 0);
            this.tableSerial.Location = new System.Drawing.Point(201, 32);
            this.tableSerial.Name = "tableSerial";
            this.tableSerial.RowCount = 1;
            this.tableSerial.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableSerial.Size = new System.Drawing.Size(138, 37);
            this.tableSerial.TabIndex = 1;
            // 
            // lblSerial
            // 
            this.lblSerial.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerial.AutoSize = true;
            this.lblSerial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerial.ForeColor = System.Drawing.Color.Black;
            this.lblSerial.Location = new System.Drawing.Point(4, 10);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(33, 16);
            this.lblSerial.TabIndex = 1;
            this.lblSerial.Text = "SN";
            this.lblSerial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSerialData
            // 
            this.lblSerialData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSerialData.AutoSize = true;
            this.lblSerialData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialData.ForeColor = System.Drawing.Color.Black;
            this.lblSerialData.Location = new System.Drawing.Point(44, 10);
            this.lblSerialData.Name = "lblSerialData";
            this.lblSerialData.Size = new System.Drawing.Size(90, 16);
            this.lblSerialData.TabIndex = 4;
            this.lblSerialData.Text = "0000107";
            this.lblSerialData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableModel
            // 
            this.tableModel.BackColor = System.Drawing.Color.White;
            this.tableModel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableModel.ColumnCount = 2;
            this.tableModel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.8773F));
            this.tableModel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60.1227F));
            this.tableModel.Controls.Add(this.lblModelData, 1, 0);
            this.tableModel.Controls.Add(this.lblModel, 0, 0);
            this.tableModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableModel.Location = new System.Drawing.Point(21, 32);
            this.tableModel.Name = "tableModel";
            this.tableModel.RowCount = 1;
            this.tableModel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableModel.Size = new System.Drawing.Size(164, 37);
            this.tableModel.TabIndex = 0;
            // 
            // lblModelData
            // 
            this.lblModelData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModelData.AutoSize = true;
            this.lblModelData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModelData.ForeColor = System.Drawing.Color.Black;
            this.lblModelData.Location = new System.Drawing.Point(69, 10);
            this.lblModelData.Name = "lblModelData";
            this.lblModelData.Size = new System.Drawing.Size(91, 16);
            this.lblModelData.TabIndex = 3;
            this.lblModelData.Text = "MA24218A";
            this.lblModelData.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblModel
            // 
            this.lblModel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblModel.AutoSize = true;
            this.lblModel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModel.ForeColor = System.Drawing.Color.Black;
            this.lblModel.Location = new System.Drawing.Point(4, 10);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(58, 16);
            this.lblModel.TabIndex = 0;
            this.lblModel.Text = "Model";
            this.lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpSelectFile
            // 
            this.grpSelectFile.BackColor = System.Drawing.Color.Transparent;
            this.grpSelectFile.Controls.Add(this.txtboxSelectedFile);
            this.grpSelectFile.Controls.Add(this.btnBrowse);
            this.grpSelectFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSelectFile.ForeColor = System.Drawing.Color.White;
            this.grpSelectFile.Location = new System.Drawing.Point(25, 137);
            this.grpSelectFile.Margin = new System.Windows.Forms.Padding(3, 3, 22, 3);
            this.grpSelectFile.Name = "grpSelectFile";
            this.grpSelectFile.Size = new System.Drawing.Size(714, 84);
            this.grpSelectFile.TabIndex = 6;
            this.grpSelectFile.TabStop = false;
            this.grpSelectFile.Text = "Select a Firmware File";
            // 
            // txtboxSelectedFile
            // 
            this.txtboxSelectedFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtboxSelectedFile.Location = new System.Drawing.Point(129, 46);
            this.txtboxSelectedFile.Name = "txtboxSelectedFile";
            this.txtboxSelectedFile.ReadOnly = true;
            this.txtboxSelectedFile.Size = new System.Drawing.Size(569, 22);
            this.txtboxSelectedFile.TabIndex = 1;
            this.txtboxSelectedFile.TabStop = false;
            this.txtboxSelectedFile.MouseEnter += new System.EventHandler(this.txtboxSelectedFile_MouseEnter);
            this.txtboxSelectedFile.MouseLeave += new System.EventHandler(this.txtboxSelectedFile_MouseLeave);
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.FlatAppearance.BorderColor = System.Drawing.Color.Red;
            this.btnBrowse.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.Black;
            this.btnBrowse.Location = new System.Drawing.Point(21, 40);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(105, 32);
            this.btnBrowse.TabIndex = 0;
            this.btnBrowse.TabStop = false;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.BackColor = System.Drawing.Color.Transparent;
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdate.Location = new System.Drawing.Point(25, 252);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(166, 61);
            this.btnUpdate.TabIndex = 7;
            this.btnUpdate.TabStop = false;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExit.Location = new System.Drawing.Point(25, 325);
            this.btnExit.Margin = new System.Windows.Forms.Padding(0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(166, 61);
            this.btnExit.TabIndex = 8;
            this.btnExit.TabStop = false;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // pictureboxMarketing
            // 
            this.pictureboxMarketing.Image = ((System.Drawing.Image)(resources.GetObject("pictureboxMarketing.Image")));
            this.pictureboxMarketing.Location = new System.Drawing.Point(206, 252);
            this.pictureboxMarketing.Name = "pictureboxMarketing";
            this.pictureboxMarketing.Size = new System.Drawing.Size(533, 134);
            this.pictureboxMarketing.TabIndex = 9;
            this.pictureboxMarketing.TabStop = false;
            // 
            // btnNextMarketingPicture
            // 
            this.btnNextMarketingPicture.BackColor = System.Drawing.Color.White;
            this.btnNextMarketingPicture.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnNextMarketingPicture.FlatAppearance.BorderSize = 0;
            this.btnNextMarketingPicture.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Lime;
            this.btnNextMarketingPicture.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LimeGreen;
            this.btnNextMarketingPicture.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNextMarketingPicture.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNextMarketingPicture.Location = new System.Drawing.Point(508, 366);
            this.btnNextMarketingPicture.Name = "btnNextMarketingPicture";
            this.btnNextMarketingPicture.Size = new System.Drawing.Size(26, 20);
            this.btnNextMarketingPicture.TabIndex = 10;
            this.btnNextMarketingPicture.TabStop = false;
            this.btnNextMarketingPicture.Text = "►";
            this.btnNextMarketingPicture.UseVisualStyleBackColor = false;
            this.btnNextMarketingPicture.Click += new System.EventHandler(this.btnNextMarketingPicture_Click);
            // 
            // grpStatus
            // 
            this.grpStatus.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grpStatus.BackColor = System.Drawing.Color.Transparent;
            this.grpStatus.Controls.Add(this.txtboxDetails);
            this.grpStatus.Controls.Add(this.progressBar);
            this.grpStatus.Controls.Add(this.btnDetails);
            this.grpStatus.Controls.Add(this.lblStatus);
            this.grpStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpStatus.ForeColor = System.Drawing.Color.White;
            this.grpStatus.Location = new System.Drawing.Point(25, 412);
            this.grpStatus.Margin = new System.Windows.Forms.Padding(3, 3, 22, 22);
            this.grpStatus.Name = "grpStatus";
            this.grpStatus.Size = new System.Drawing.Size(714, 324);
            this.grpStatus.TabIndex = 11;
            this.grpStatus.TabStop = false;
            this.grpStatus.Text = "Status";
            // 
            // txtboxDetails
            // 
            this.txtboxDetails.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.txtboxDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtboxDetails.ForeColor = System.Drawing.Color.Black;
            this.txtboxDetails.Location = new System.Drawing.Point(21, 95);
            this.txtboxDetails.Name = "txtboxDetails";
            this.txtboxDetails.ReadOnly = true;
            this.txtboxDetails.Size = new System.Drawing.Size(672, 203);
            this.txtboxDetails.TabIndex = 4;
            this.txtboxDetails.TabStop = false;
            this.txtboxDetails.Text = "";
            this.txtboxDetails.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtboxDetails_LinkClicked);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(21, 30);
            this.progressBar.Margin = new System.Windows.Forms.Padding(3, 3, 19, 3);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(672, 23);
            this.progressBar.Step = 5;
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // btnDetails
            // 
            this.btnDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDetails.ForeColor = System.Drawing.Color.Black;
            this.btnDetails.Location = new System.Drawing.Point(578, 59);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Padding = new System.Windows.Forms.Padding(3);
            this.btnDetails.Size = new System.Drawing.Size(115, 30);
            this.btnDetails.TabIndex = 3;
            this.btnDetails.TabStop = false;
            this.btnDetails.Text = "Hide Log";
            this.btnDetails.UseVisualStyleBackColor = true;
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(17, 59);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(128, 20);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "(0 of 4) Waiting...";
            // 
            // timerStatus
            // 
            this.timerStatus.Enabled = true;
            this.timerStatus.Interval = 500;
            this.timerStatus.Tick += new System.EventHandler(this.timerStatus_Tick);
            // 
            // timerFlash
            // 
            this.timerFlash.Interval = 300;
            this.timerFlash.Tick += new System.EventHandler(this.timerFlash_Tick);
            // 
            // timerMP
            // 
            this.timerMP.Enabled = true;
            this.timerMP.Interval = 20000;
            this.timerMP.Tick += new System.EventHandler(this.timerMP_Tick);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(756, 24);
            this.menuStrip.TabIndex = 12;
            this.menuStrip.Text = "menuStrip";
            // 
            // menuToolStripMenuItem
            // 
            this.menuToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.revertToolStripMenuItem});
            this.menuToolStripMenuItem.Name = "menuToolStripMenuItem";
            this.menuToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.menuToolStripMenuItem.Text = "Menu";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // revertToolStripMenuItem
            // 
            this.revertToolStripMenuItem.Name = "revertToolStripMenuItem";
            this.revertToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.revertToolStripMenuItem.Text = "Disable Failsafe Mode";
            this.revertToolStripMenuItem.Click += new System.EventHandler(this.revertToolStripMenuItem_Click);
            // 
            // Updater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = global::BBFirmwareUpdater.Properties.Resources.UpdateBackground_Rendalor;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(756, 752);
            this.ControlBox = false;
            this.Controls.Add(this.grpStatus);
            this.Controls.Add(this.btnNextMarketingPicture);
            this.Controls.Add(this.pictureboxMarketing);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.grpSelectFile);
            this.Controls.Add(this.grpSensorInfo);
            this.Controls.Add(this.menuStrip);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Updater";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rendalor MA24200A Firmware Updater";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Updater_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.grpSensorInfo.ResumeLayout(false);
            this.grpSensorInfo.PerformLayout();
            this.tableSerial.ResumeLayout(false);
            this.tableSerial.PerformLayout();
            this.tableModel.ResumeLayout(false);
            this.tableModel.PerformLayout();
            this.grpSelectFile.ResumeLayout(false);
            this.grpSelectFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxMarketing)).EndInit();
            this.grpStatus.ResumeLayout(false);
            this.grpStatus.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpSensorInfo;
        private System.Windows.Forms.Label lblFirmwareData;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.TableLayoutPanel tableSerial;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.Label lblSerialData;
        private System.Windows.Forms.TableLayoutPanel tableModel;
        private System.Windows.Forms.Label lblModelData;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.GroupBox grpSelectFile;
        private System.Windows.Forms.TextBox txtboxSelectedFile;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.PictureBox pictureboxMarketing;
        private System.Windows.Forms.Button btnNextMarketingPicture;
        private System.Windows.Forms.GroupBox grpStatus;
        private System.Windows.Forms.RichTextBox txtboxDetails;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Timer timerStatus;
        private System.Windows.Forms.Timer timerFlash;
        private System.Windows.Forms.Timer timerMP;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem revertToolStripMenuItem;
    }
}
