using System;

namespace Alpha.DJAIFIX
{
    partial class frmPrincipal
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns notifyIcon1, so disposing it removes the tray icon. Without this
            // call the icon can stay in the tray after the process ends.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPrincipal));
            this.btnFix = new System.Windows.Forms.Button();
            this.textBoxDespacho = new System.Windows.Forms.TextBox();
            this.lblDespachoParaAPLICARFIX = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.lblAtajoDeTecladoCONTROLF8 = new System.Windows.Forms.Label();
            this.lblEliminaInfComplementariaDJAI = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnFix
            // 
            this.btnFix.BackColor = System.Drawing.Color.White;
            this.btnFix.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFix.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFix.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFix.Location = new System.Drawing.Point(52, 84);
            this.btnFix.Name = "btnFix";
            this.btnFix.Size = new System.Drawing.Size(126, 40);
            this.btnFix.TabIndex = 2;
            this.btnFix.Text = "Optimizar";
            this.btnFix.UseVisualStyleBackColor = false;
            this.btnFix.Click += new System.EventHandler(this.btnFix_Click);
            this.btnFix.KeyUp += new System.Windows.Forms.KeyEventHandler(this.btnFix_KeyUp);
            this.btnFix.MouseEnter += new System.EventHandler(this.btnFix_MouseEnter);
            this.btnFix.MouseLeave += new System.EventHandler(this.btnFix_MouseLeave);
            // 
            // textBoxDespacho
            // 
            this.textBoxDespacho.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.textBoxDespacho.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxDespacho.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxDespacho.Location = new System.Drawing.Point(41, 44);
            this.textBoxDespacho.Multiline = true;
            this.textBoxDespacho.Name = "textBoxDespacho";
            this.textBoxDespacho.Size = new System.Drawing.Size(186, 31);
            this.textBoxDespacho.TabIndex = 1;
            this.textBoxDespacho.TextChanged += new System.EventHandler(this.textBoxDespacho_TextChanged);
            this.textBoxDespacho.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBoxDespacho_KeyUp);
            // 
            // lblDespachoParaAPLICARFIX
            // 
            this.lblDespachoParaAPLICARFIX.AutoSize = true;
            this.lblDespachoParaAPLICARFIX.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDespachoParaAPLICARFIX.Location = new System.Drawing.Point(47, 9);
            this.lblDespachoParaAPLICARFIX.Name = "lblDespachoParaAPLICARFIX";
            this.lblDespachoParaAPLICARFIX.Size = new System.Drawing.Size(174, 17);
            this.lblDespachoParaAPLICARFIX.TabIndex = 2;
            this.lblDespachoParaAPLICARFIX.Text = "Provisorio a Optimizar:";
            this.lblDespachoParaAPLICARFIX.Click += new System.EventHandler(this.lblDespachoParaAPLICARFIX_Click);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipText = "DJAI Fix";
            this.notifyIcon1.BalloonTipTitle = "DJAI Fix";
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "DJAI Fix";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // lblAtajoDeTecladoCONTROLF8
            // 
            this.lblAtajoDeTecladoCONTROLF8.AutoSize = true;
            this.lblAtajoDeTecladoCONTROLF8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAtajoDeTecladoCONTROLF8.Location = new System.Drawing.Point(23, 135);
            this.lblAtajoDeTecladoCONTROLF8.Name = "lblAtajoDeTecladoCONTROLF8";
            this.lblAtajoDeTecladoCONTROLF8.Size = new System.Drawing.Size(204, 13);
            this.lblAtajoDeTecladoCONTROLF8.TabIndex = 3;
            this.lblAtajoDeTecladoCONTROLF8.Text = "Atajo de teclado: [CONTROL + F8]";
            // 
            // lblEliminaInfComplementariaDJAI
            // 
            this.lblEliminaInfComplementariaDJAI.Location = new System.Drawing.Point(49, 26);
            this.lblEliminaInfComplementariaDJAI.Name = "lblEliminaInfComplementariaDJAI";
            this.lblEliminaInfComplementariaDJAI.Size = new System.Drawing.Size(184, 15);
            this.lblEliminaInfComplementariaDJAI.TabIndex = 4;
            this.lblEliminaInfComplementariaDJAI.Text = "(Elimina Inf.Complementaria DJAI)";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.White;
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Verdana", 6.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(191, 79);
            this.button1.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(77, 55);
            this.button1.TabIndex = 3;
            this.button1.Text = "Optimizar (Sólo Descripción)";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // frmPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(268, 157);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblEliminaInfComplementariaDJAI);
            this.Controls.Add(this.lblAtajoDeTecladoCONTROLF8);
            this.Controls.Add(this.lblDespachoParaAPLICARFIX);
            this.Controls.Add(this.textBoxDespacho);
            this.Controls.Add(this.btnFix);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmPrincipal";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DJAI-SIMI FIX  -  Sistemas Delta";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmPrincipal_KeyUp);
            this.Resize += new System.EventHandler(this.frmPrincipal_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnFix;
        private System.Windows.Forms.TextBox textBoxDespacho;
        private System.Windows.Forms.Label lblDespachoParaAPLICARFIX;
        /// <summary>
        /// Created inside the components container, which is what disposes it.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Label lblAtajoDeTecladoCONTROLF8;
        private System.Windows.Forms.Label lblEliminaInfComplementariaDJAI;
        private System.Windows.Forms.Button button1;
    }
}
