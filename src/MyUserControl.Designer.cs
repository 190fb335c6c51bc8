namespace UgoBone {
    partial class MyUserControl {
        #region コンポーネント デザイナーで生成されたコード

        private void InitializeComponent() {
            this.lblModel = new System.Windows.Forms.Label();
            this.txtModel = new System.Windows.Forms.TextBox();
            this.lblBone = new System.Windows.Forms.Label();
            this.txtBone = new System.Windows.Forms.TextBox();
            this.lblRot = new System.Windows.Forms.Label();
            this.numRot = new System.Windows.Forms.NumericUpDown();
            this.lblSlide = new System.Windows.Forms.Label();
            this.numSlide = new System.Windows.Forms.NumericUpDown();
            this.chkUsePad = new System.Windows.Forms.CheckBox();
            this.chkTurn = new System.Windows.Forms.CheckBox();
            this.rdoTypeA = new System.Windows.Forms.RadioButton();
            this.rdoTypeB = new System.Windows.Forms.RadioButton();
            this.lblPad = new System.Windows.Forms.Label();
            this.lblPadName = new System.Windows.Forms.Label();
            this.lblSpeed = new System.Windows.Forms.Label();
            this.lblMaxSpeed = new System.Windows.Forms.Label();
            this.lblModelFoundCaption = new System.Windows.Forms.Label();
            this.lblModelFound = new System.Windows.Forms.Label();
            this.lblBoneFoundCaption = new System.Windows.Forms.Label();
            this.lblBoneFound = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numRot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlide)).BeginInit();
            this.SuspendLayout();
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Location = new System.Drawing.Point(8, 11);
            this.lblModel.Name = "lblModel";
            this.lblModel.Text = "モデル名";
            // 
            // txtModel
            // 
            this.txtModel.Location = new System.Drawing.Point(100, 8);
            this.txtModel.Name = "txtModel";
            this.txtModel.Size = new System.Drawing.Size(150, 19);
            // 
            // lblBone
            // 
            this.lblBone.AutoSize = true;
            this.lblBone.Location = new System.Drawing.Point(8, 39);
            this.lblBone.Name = "lblBone";
            this.lblBone.Text = "ボーン名";
            // 
            // txtBone
            // 
            this.txtBone.Location = new System.Drawing.Point(100, 36);
            this.txtBone.Name = "txtBone";
            this.txtBone.Size = new System.Drawing.Size(150, 19);
            // 
            // lblRot
            // 
            this.lblRot.AutoSize = true;
            this.lblRot.Location = new System.Drawing.Point(8, 67);
            this.lblRot.Name = "lblRot";
            this.lblRot.Text = "回転不感帯";
            // 
            // numRot
            // 
            this.numRot.Location = new System.Drawing.Point(100, 64);
            this.numRot.Maximum = new decimal(new int[] { 32768, 0, 0, 0 });
            this.numRot.Name = "numRot";
            this.numRot.Size = new System.Drawing.Size(80, 19);
            // 
            // lblSlide
            // 
            this.lblSlide.AutoSize = true;
            this.lblSlide.Location = new System.Drawing.Point(8, 95);
            this.lblSlide.Name = "lblSlide";
            this.lblSlide.Text = "移動不感帯";
            // 
            // numSlide
            // 
            this.numSlide.Location = new System.Drawing.Point(100, 92);
            this.numSlide.Maximum = new decimal(new int[] { 32768, 0, 0, 0 });
            this.numSlide.Name = "numSlide";
            this.numSlide.Size = new System.Drawing.Size(80, 19);
            // 
            // chkUsePad
            // 
            this.chkUsePad.AutoSize = true;
            this.chkUsePad.Checked = true;
            this.chkUsePad.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUsePad.Location = new System.Drawing.Point(8, 120);
            this.chkUsePad.Name = "chkUsePad";
            this.chkUsePad.Text = "パッドを使う";
            // 
            // chkTurn
            // 
            this.chkTurn.AutoSize = true;
            this.chkTurn.Location = new System.Drawing.Point(130, 120);
            this.chkTurn.Name = "chkTurn";
            this.chkTurn.Text = "反転";
            // 
            // rdoTypeA
            // 
            this.rdoTypeA.AutoSize = true;
            this.rdoTypeA.Checked = true;
            this.rdoTypeA.Location = new System.Drawing.Point(8, 146);
            this.rdoTypeA.Name = "rdoTypeA";
            this.rdoTypeA.Text = "操作タイプA";
            // 
            // rdoTypeB
            // 
            this.rdoTypeB.AutoSize = true;
            this.rdoTypeB.Location = new System.Drawing.Point(130, 146);
            this.rdoTypeB.Name = "rdoTypeB";
            this.rdoTypeB.Text = "操作タイプB";
            // 
            // lblPad
            // 
            this.lblPad.AutoSize = true;
            this.lblPad.Location = new System.Drawing.Point(8, 176);
            this.lblPad.Name = "lblPad";
            this.lblPad.Text = "パッド";
            // 
            // lblPadName
            // 
            this.lblPadName.AutoSize = true;
            this.lblPadName.Location = new System.Drawing.Point(100, 176);
            this.lblPadName.Name = "lblPadName";
            this.lblPadName.Text = "-";
            // 
            // lblSpeed
            // 
            this.lblSpeed.AutoSize = true;
            this.lblSpeed.Location = new System.Drawing.Point(8, 200);
            this.lblSpeed.Name = "lblSpeed";
            this.lblSpeed.Text = "速度";
            // 
            // lblMaxSpeed
            // 
            this.lblMaxSpeed.AutoSize = true;
            this.lblMaxSpeed.Location = new System.Drawing.Point(100, 200);
            this.lblMaxSpeed.Name = "lblMaxSpeed";
            this.lblMaxSpeed.Text = "-";
            // 
            // lblModelFoundCaption
            // 
            this.lblModelFoundCaption.AutoSize = true;
            this.lblModelFoundCaption.Location = new System.Drawing.Point(8, 224);
            this.lblModelFoundCaption.Name = "lblModelFoundCaption";
            this.lblModelFoundCaption.Text = "モデル";
            // 
            // lblModelFound
            // 
            this.lblModelFound.AutoSize = true;
            this.lblModelFound.Location = new System.Drawing.Point(100, 224);
            this.lblModelFound.Name = "lblModelFound";
            this.lblModelFound.Text = "-";
            // 
            // lblBoneFoundCaption
            // 
            this.lblBoneFoundCaption.AutoSize = true;
            this.lblBoneFoundCaption.Location = new System.Drawing.Point(8, 248);
            this.lblBoneFoundCaption.Name = "lblBoneFoundCaption";
            this.lblBoneFoundCaption.Text = "ボーン";
            // 
            // lblBoneFound
            // 
            this.lblBoneFound.AutoSize = true;
            this.lblBoneFound.Location = new System.Drawing.Point(100, 248);
            this.lblBoneFound.Name = "lblBoneFound";
            this.lblBoneFound.Text = "-";
            // 
            // MyUserControl
            // 
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.txtModel);
            this.Controls.Add(this.lblBone);
            this.Controls.Add(this.txtBone);
            this.Controls.Add(this.lblRot);
            this.Controls.Add(this.numRot);
            this.Controls.Add(this.lblSlide);
            this.Controls.Add(this.numSlide);
            this.Controls.Add(this.chkUsePad);
            this.Controls.Add(this.chkTurn);
            this.Controls.Add(this.rdoTypeA);
            this.Controls.Add(this.rdoTypeB);
            this.Controls.Add(this.lblPad);
            this.Controls.Add(this.lblPadName);
            this.Controls.Add(this.lblSpeed);
            this.Controls.Add(this.lblMaxSpeed);
            this.Controls.Add(this.lblModelFoundCaption);
            this.Controls.Add(this.lblModelFound);
            this.Controls.Add(this.lblBoneFoundCaption);
            this.Controls.Add(this.lblBoneFound);
            this.Name = "MyUserControl";
            this.Size = new System.Drawing.Size(260, 272);
            ((System.ComponentModel.ISupportInitialize)(this.numRot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlide)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.TextBox txtModel;
        private System.Windows.Forms.Label lblBone;
        private System.Windows.Forms.TextBox txtBone;
        private System.Windows.Forms.Label lblRot;
        private System.Windows.Forms.NumericUpDown numRot;
        private System.Windows.Forms.Label lblSlide;
        private System.Windows.Forms.NumericUpDown numSlide;
        private System.Windows.Forms.CheckBox chkUsePad;
        private System.Windows.Forms.CheckBox chkTurn;
        private System.Windows.Forms.RadioButton rdoTypeA;
        private System.Windows.Forms.RadioButton rdoTypeB;
        private System.Windows.Forms.Label lblPad;
        private System.Windows.Forms.Label lblPadName;
        private System.Windows.Forms.Label lblSpeed;
        private System.Windows.Forms.Label lblMaxSpeed;
        private System.Windows.Forms.Label lblModelFoundCaption;
        private System.Windows.Forms.Label lblModelFound;
        private System.Windows.Forms.Label lblBoneFoundCaption;
        private System.Windows.Forms.Label lblBoneFound;
    }
}
