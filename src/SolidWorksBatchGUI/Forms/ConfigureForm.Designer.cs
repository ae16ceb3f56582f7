namespace SolidWorksBatchGUI.Forms
{
    partial class ConfigureForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.checkBox17 = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.checkBox15 = new System.Windows.Forms.CheckBox();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.buttonBrowseFiles = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.buttonAddRubricItem = new System.Windows.Forms.Button();
            this.buttonRemoveRubricItem = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // tabControl1
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Size = new System.Drawing.Size(624, 500);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            // tabPage1
            this.tabPage1.Text = "Options";
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox4);
            this.tabPage1.Controls.Add(this.groupBox8);
            this.tabPage1.Controls.Add(this.groupBox7);
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox6);
            // tabPage2
            this.tabPage2.Text = "Individual Files";
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.textBox3);
            this.tabPage2.Controls.Add(this.buttonBrowseFiles);
            // tabPage3
            this.tabPage3.Text = "Rubric Items";
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Controls.Add(this.dataGridView1);
            this.tabPage3.Controls.Add(this.buttonAddRubricItem);
            this.tabPage3.Controls.Add(this.buttonRemoveRubricItem);
            // groupBox1
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Size = new System.Drawing.Size(296, 50);
            this.groupBox1.Text = "Assignment type";
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Controls.Add(this.comboBox1);
            // comboBox1
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Location = new System.Drawing.Point(8, 20);
            this.comboBox1.Size = new System.Drawing.Size(280, 21);
            this.comboBox1.Name = "comboBox1";
            // groupBox2
            this.groupBox2.Location = new System.Drawing.Point(8, 62);
            this.groupBox2.Size = new System.Drawing.Size(296, 74);
            this.groupBox2.Text = "User name in file and folder names";
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.textBox1);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.textBox2);
            // label1
            this.label1.Location = new System.Drawing.Point(8, 22);
            this.label1.Size = new System.Drawing.Size(100, 18);
            this.label1.Text = "Begins after:";
            this.label1.Name = "label1";
            // textBox1
            this.textBox1.Location = new System.Drawing.Point(110, 20);
            this.textBox1.Size = new System.Drawing.Size(60, 20);
            this.textBox1.Name = "textBox1";
            // label2
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Size = new System.Drawing.Size(100, 18);
            this.label2.Text = "Ends before:";
            this.label2.Name = "label2";
            // textBox2
            this.textBox2.Location = new System.Drawing.Point(110, 46);
            this.textBox2.Size = new System.Drawing.Size(60, 20);
            this.textBox2.Name = "textBox2";
            // groupBox3
            this.groupBox3.Location = new System.Drawing.Point(8, 140);
            this.groupBox3.Size = new System.Drawing.Size(296, 46);
            this.groupBox3.Text = "Files to grade";
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Controls.Add(this.checkBox1);
            this.groupBox3.Controls.Add(this.checkBox2);
            this.groupBox3.Controls.Add(this.checkBox3);
            // checkBox1
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(8, 18);
            this.checkBox1.Text = "Parts";
            this.checkBox1.Name = "checkBox1";
            // checkBox2
            this.checkBox2.AutoSize = true;
            this.checkBox2.Location = new System.Drawing.Point(100, 18);
            this.checkBox2.Text = "Assemblies";
            this.checkBox2.Name = "checkBox2";
            // checkBox3
            this.checkBox3.AutoSize = true;
            this.checkBox3.Location = new System.Drawing.Point(200, 18);
            this.checkBox3.Text = "Drawings";
            this.checkBox3.Name = "checkBox3";
            // groupBox4
            this.groupBox4.Location = new System.Drawing.Point(8, 190);
            this.groupBox4.Size = new System.Drawing.Size(296, 50);
            this.groupBox4.Text = "Units";
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Controls.Add(this.comboBox2);
            // comboBox2
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.Location = new System.Drawing.Point(8, 20);
            this.comboBox2.Size = new System.Drawing.Size(280, 21);
            this.comboBox2.Name = "comboBox2";
            // groupBox8
            this.groupBox8.Location = new System.Drawing.Point(8, 244);
            this.groupBox8.Size = new System.Drawing.Size(296, 100);
            this.groupBox8.Text = "Late submissions (this assignment)";
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Controls.Add(this.checkBox17);
            this.groupBox8.Controls.Add(this.label4);
            this.groupBox8.Controls.Add(this.dateTimePicker2);
            this.groupBox8.Controls.Add(this.label5);
            this.groupBox8.Controls.Add(this.numericUpDown1);
            // checkBox17
            this.checkBox17.AutoSize = true;
            this.checkBox17.Location = new System.Drawing.Point(8, 18);
            this.checkBox17.Text = "Check if files are late";
            this.checkBox17.Name = "checkBox17";
            // label4
            this.label4.Location = new System.Drawing.Point(8, 46);
            this.label4.Size = new System.Drawing.Size(100, 18);
            this.label4.Text = "Due date:";
            this.label4.Name = "label4";
            // dateTimePicker2
            this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker2.Location = new System.Drawing.Point(110, 44);
            this.dateTimePicker2.Size = new System.Drawing.Size(176, 20);
            this.dateTimePicker2.Name = "dateTimePicker2";
            // label5
            this.label5.Location = new System.Drawing.Point(8, 74);
            this.label5.Size = new System.Drawing.Size(100, 18);
            this.label5.Text = "Late penalty (%):";
            this.label5.Name = "label5";
            // numericUpDown1
            this.numericUpDown1.DecimalPlaces = 1;
            this.numericUpDown1.Location = new System.Drawing.Point(110, 72);
            this.numericUpDown1.Size = new System.Drawing.Size(60, 20);
            this.numericUpDown1.Name = "numericUpDown1";
            // groupBox7
            this.groupBox7.Location = new System.Drawing.Point(8, 348);
            this.groupBox7.Size = new System.Drawing.Size(296, 74);
            this.groupBox7.Text = "Shape comparison";
            this.groupBox7.Visible = false;
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Controls.Add(this.label6);
            this.groupBox7.Controls.Add(this.numericUpDown2);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.numericUpDown3);
            // label6
            this.label6.Location = new System.Drawing.Point(8, 22);
            this.label6.Size = new System.Drawing.Size(140, 18);
            this.label6.Text = "Points per comparison:";
            this.label6.Name = "label6";
            // numericUpDown2
            this.numericUpDown2.Location = new System.Drawing.Point(150, 20);
            this.numericUpDown2.Maximum = new decimal(1000000);
            this.numericUpDown2.Minimum = new decimal(100);
            this.numericUpDown2.Size = new System.Drawing.Size(80, 20);
            this.numericUpDown2.Value = new decimal(10000);
            this.numericUpDown2.Name = "numericUpDown2";
            // label7
            this.label7.Location = new System.Drawing.Point(8, 48);
            this.label7.Size = new System.Drawing.Size(140, 18);
            this.label7.Text = "Histogram bins:";
            this.label7.Name = "label7";
            // numericUpDown3
            this.numericUpDown3.Location = new System.Drawing.Point(150, 46);
            this.numericUpDown3.Maximum = new decimal(10000);
            this.numericUpDown3.Minimum = new decimal(2);
            this.numericUpDown3.Size = new System.Drawing.Size(80, 20);
            this.numericUpDown3.Value = new decimal(100);
            this.numericUpDown3.Name = "numericUpDown3";
            // groupBox5
            this.groupBox5.Location = new System.Drawing.Point(312, 8);
            this.groupBox5.Size = new System.Drawing.Size(296, 200);
            this.groupBox5.Text = "Export";
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Controls.Add(this.checkBox4);
            this.groupBox5.Controls.Add(this.checkBox5);
            this.groupBox5.Controls.Add(this.checkBox6);
            this.groupBox5.Controls.Add(this.checkBox7);
            this.groupBox5.Controls.Add(this.checkBox8);
            this.groupBox5.Controls.Add(this.checkBox9);
            this.groupBox5.Controls.Add(this.checkBox10);
            this.groupBox5.Controls.Add(this.checkBox11);
            // checkBox4
            this.checkBox4.AutoSize = true;
            this.checkBox4.Location = new System.Drawing.Point(8, 18);
            this.checkBox4.Text = "Export feature data";
            this.checkBox4.Name = "checkBox4";
            // checkBox5
            this.checkBox5.AutoSize = true;
            this.checkBox5.Location = new System.Drawing.Point(8, 40);
            this.checkBox5.Text = "Export CSV files";
            this.checkBox5.Name = "checkBox5";
            // checkBox6
            this.checkBox6.AutoSize = true;
            this.checkBox6.Location = new System.Drawing.Point(8, 62);
            this.checkBox6.Text = "Save part files as STL";
            this.checkBox6.Name = "checkBox6";
            // checkBox7
            this.checkBox7.AutoSize = true;
            this.checkBox7.Location = new System.Drawing.Point(8, 84);
            this.checkBox7.Text = "Take a screenshot of each file";
            this.checkBox7.Name = "checkBox7";
            // checkBox8
            this.checkBox8.AutoSize = true;
            this.checkBox8.Location = new System.Drawing.Point(8, 106);
            this.checkBox8.Text = "Save exported files in the root folder";
            this.checkBox8.Name = "checkBox8";
            // checkBox9
            this.checkBox9.AutoSize = true;
            this.checkBox9.Location = new System.Drawing.Point(8, 128);
            this.checkBox9.Text = "Keep each student's files open together";
            this.checkBox9.Name = "checkBox9";
            // checkBox10
            this.checkBox10.AutoSize = true;
            this.checkBox10.Location = new System.Drawing.Point(8, 150);
            this.checkBox10.Text = "Compare shapes with the rubric items";
            this.checkBox10.Name = "checkBox10";
            // checkBox11
            this.checkBox11.AutoSize = true;
            this.checkBox11.Location = new System.Drawing.Point(8, 172);
            this.checkBox11.Text = "Include e-mail, first and last name";
            this.checkBox11.Name = "checkBox11";
            // groupBox6
            this.groupBox6.Location = new System.Drawing.Point(312, 212);
            this.groupBox6.Size = new System.Drawing.Size(296, 160);
            this.groupBox6.Text = "Plagiarism checks";
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Controls.Add(this.checkBox12);
            this.groupBox6.Controls.Add(this.checkBox13);
            this.groupBox6.Controls.Add(this.checkBox14);
            this.groupBox6.Controls.Add(this.checkBox15);
            this.groupBox6.Controls.Add(this.checkBox16);
            this.groupBox6.Controls.Add(this.dateTimePicker1);
            // checkBox12
            this.checkBox12.AutoSize = true;
            this.checkBox12.Location = new System.Drawing.Point(8, 18);
            this.checkBox12.Text = "Inconsistent saved-by names";
            this.checkBox12.Name = "checkBox12";
            // checkBox13
            this.checkBox13.AutoSize = true;
            this.checkBox13.Location = new System.Drawing.Point(8, 40);
            this.checkBox13.Text = "Same saved-by name for different students";
            this.checkBox13.Name = "checkBox13";
            // checkBox14
            this.checkBox14.AutoSize = true;
            this.checkBox14.Location = new System.Drawing.Point(8, 62);
            this.checkBox14.Text = "Same creation date for different students";
            this.checkBox14.Name = "checkBox14";
            // checkBox15
            this.checkBox15.AutoSize = true;
            this.checkBox15.Location = new System.Drawing.Point(8, 84);
            this.checkBox15.Text = "Creation date 2 deviations before average";
            this.checkBox15.Name = "checkBox15";
            // checkBox16
            this.checkBox16.AutoSize = true;
            this.checkBox16.Location = new System.Drawing.Point(8, 106);
            this.checkBox16.Text = "Created before:";
            this.checkBox16.Name = "checkBox16";
            // dateTimePicker1
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(130, 104);
            this.dateTimePicker1.Size = new System.Drawing.Size(156, 20);
            this.dateTimePicker1.Name = "dateTimePicker1";
            // label3
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Size = new System.Drawing.Size(600, 18);
            this.label3.Text = "SOLIDWORKS files to grade, one per line (assignment type 'Specific files'):";
            this.label3.Name = "label3";
            // textBox3
            this.textBox3.Location = new System.Drawing.Point(8, 30);
            this.textBox3.Multiline = true;
            this.textBox3.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox3.Size = new System.Drawing.Size(600, 400);
            this.textBox3.WordWrap = false;
            this.textBox3.Name = "textBox3";
            // buttonBrowseFiles
            this.buttonBrowseFiles.Location = new System.Drawing.Point(8, 436);
            this.buttonBrowseFiles.Size = new System.Drawing.Size(120, 26);
            this.buttonBrowseFiles.Text = "Add Files...";
            this.buttonBrowseFiles.Click += new System.EventHandler(this.buttonBrowseFiles_Click);
            this.buttonBrowseFiles.Name = "buttonBrowseFiles";
            // dataGridView1
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Location = new System.Drawing.Point(8, 8);
            this.dataGridView1.Size = new System.Drawing.Size(600, 420);
            this.dataGridView1.Name = "dataGridView1";
            // buttonAddRubricItem
            this.buttonAddRubricItem.Location = new System.Drawing.Point(8, 436);
            this.buttonAddRubricItem.Size = new System.Drawing.Size(140, 26);
            this.buttonAddRubricItem.Text = "Add Rubric Item...";
            this.buttonAddRubricItem.Click += new System.EventHandler(this.buttonAddRubricItem_Click);
            this.buttonAddRubricItem.Name = "buttonAddRubricItem";
            // buttonRemoveRubricItem
            this.buttonRemoveRubricItem.Location = new System.Drawing.Point(156, 436);
            this.buttonRemoveRubricItem.Size = new System.Drawing.Size(140, 26);
            this.buttonRemoveRubricItem.Text = "Remove Rubric Item";
            this.buttonRemoveRubricItem.Click += new System.EventHandler(this.buttonRemoveRubricItem_Click);
            this.buttonRemoveRubricItem.Name = "buttonRemoveRubricItem";
            // buttonOK
            this.buttonOK.Location = new System.Drawing.Point(466, 516);
            this.buttonOK.Size = new System.Drawing.Size(80, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonOK.Name = "buttonOK";
            // buttonCancel
            this.buttonCancel.Location = new System.Drawing.Point(552, 516);
            this.buttonCancel.Size = new System.Drawing.Size(80, 26);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.Name = "buttonCancel";
            // openFileDialog1
            this.openFileDialog1.Filter = "SOLIDWORKS files|*.SLDPRT;*.SLDASM;*.SLDDRW;*.sldprt;*.sldasm;*.slddrw|All files|*.*";
            this.openFileDialog1.Multiselect = true;
            // openFileDialog2
            this.openFileDialog2.Filter = "SOLIDWORKS parts and assemblies|*.SLDPRT;*.SLDASM;*.sldprt;*.sldasm|All files|*.*";
            // ConfigureForm
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(640, 552);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configure";
            this.tabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.CheckBox checkBox17;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.DateTimePicker dateTimePicker2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        internal System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numericUpDown3;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.CheckBox checkBox15;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Button buttonBrowseFiles;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button buttonAddRubricItem;
        private System.Windows.Forms.Button buttonRemoveRubricItem;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
    }
}
