/*
 * Edits Config.filesToIndividuallyAnalyze as a text list with one path per line. The box starts
 * from the current list, and dropped files are appended as new lines. OK replaces the configured
 * list with only the lines that, after cleanup, name existing files.
 */
using Renvolin.ConfigurationNS;

namespace Renvolin.Windows
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for SpecifyIndividualFiles.xaml
    /// </summary>
    public partial class SpecifyIndividualFiles : Window
    {
        public SpecifyIndividualFiles()
        {
            this.InitializeComponent();

            foreach (var filepath in Config.filesToIndividuallyAnalyze)
            {
                this.FilesToAnalyzeTextBox.AppendText(filepath);
                this.FilesToAnalyzeTextBox.AppendText(Environment.NewLine);
            }
        }

        /// <summary>
        /// Reads every text-box line, including blank ones; ProcessListOfFiles removes anything
        /// that is not an existing file.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            List<string> fileNames = new List<string>();

            for (int i = 0; i < this.FilesToAnalyzeTextBox.LineCount; i++)
            {
                fileNames.Add(FilesToAnalyzeTextBox.GetLineText(i));
            }
            Config.filesToIndividuallyAnalyze = this.ProcessListOfFiles(fileNames);
            this.Close();
        }

        /// <summary>
        /// Strips whitespace and line breaks, then surrounding double quotes; for example, a line
        /// such as "  "C:\a b.txt"\r\n" becomes C:\a b.txt. Blank lines and paths that do not exist
        /// are dropped, and duplicates are kept.
        /// </summary>
        internal List<string> ProcessListOfFiles(List<string> arrayOfStringFileNames)
        {
            var properListOfFilePaths = new List<string>();
            foreach (string filepath in arrayOfStringFileNames)
            {
                var trimmedFilePath = filepath.Trim().Trim('\"');
                if (File.Exists(trimmedFilePath))
                {
                    properListOfFilePaths.Add(trimmedFilePath);
                }
            }
            return properListOfFilePaths;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes without taking the list, as OK would.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Each dropped path is appended on its own line, ready for the same cleanup when OK is
        /// pressed.
        /// </summary>
        private void FilesToAnalyzeTextBox_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var FileNames = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string file in FileNames)
                {
                    this.FilesToAnalyzeTextBox.Text += file + "\n";
                }
            }
        }
    }
}
