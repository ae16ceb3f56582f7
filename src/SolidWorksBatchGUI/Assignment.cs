/*
 * Represents one submission folder, which may be zipped, together with its user name and the
 * SolidWorks files found in it. extractUserName derives a user name from a file name using the
 * configured lists of begin and end separators. GetUnzippedName turns folderPath into the folder
 * that holds the unzipped contents and caches that path in unzippedFolderPath.
 */
using SolidWorks.Interop.sldworks;
using System;
using System.Collections.Generic;
using System.IO;
using SolidWorks.Interop.swconst;

namespace SolidWorksBatchGUI
{
    public class Assignment
    {
        public string userName;
        public string folderPath;
        public string zippedFolderPath;
        public bool isZippedFolder;

        /// <summary>
        /// Works on the lowercased file name without its extension, so a found name is lowercase.
        /// Example: with begin separator "_" and end separator "-", "HW3_Abc-part1.sldprt" gives
        /// start 4 and end 7 and returns "abc". If start and end coincide, the whole lowercased
        /// name is returned; any exception inside the try yields an empty string.
        /// </summary>
        public static string extractUserName(string fileNameOriginal)
        {
            String fileName = Path.GetFileNameWithoutExtension(fileNameOriginal);
            string usernameToReturn;
            try
            {
                    fileName = fileName.ToLower() ;
                    int indexOfBeginIdentifier = fileName.Length;
                    int usernameStartIndex = fileName.Length;
                    
                    // Each separator is tried in turn; the earliest start wins.
                    foreach (string configBeginIdentifierSeparator in Configuration.beginninguserNameSeperatorArray)
                    {
                    string configBeginIdentifier = configBeginIdentifierSeparator;
                    configBeginIdentifier = configBeginIdentifier.ToLower();
                    // If the begin identifier is absent, or empty, the start is 0, so the username
                    // starts at the beginning of the name.
                    indexOfBeginIdentifier = fileName.Contains(configBeginIdentifier) ? fileName.IndexOf(configBeginIdentifier) + configBeginIdentifier.Length : 0;
                    if (indexOfBeginIdentifier < usernameStartIndex)
                    {
                        usernameStartIndex = indexOfBeginIdentifier;
                    }
                    }

                    int usernameEndIndex = fileName.Length;
                    // Each separator is tried in turn; the earliest end after the start wins.
                    foreach (string configEndIdentifierSeparator in Configuration.endinguserNameSeperatorArray)
                    {
                    string configEndIdentifier = configEndIdentifierSeparator;
                    configEndIdentifier = configEndIdentifier.ToLower();
                    // Searching from the start index keeps the end at or after the start, so the
                    // length below is never negative.
                    int indexOfEndIdentifier = fileName.IndexOf(configEndIdentifier, usernameStartIndex);
                    if (indexOfEndIdentifier < usernameEndIndex && indexOfEndIdentifier != -1)
                    {
                        usernameEndIndex = indexOfEndIdentifier;
                    }
                    }

                    int lengthofUsername = Math.Abs(usernameEndIndex - usernameStartIndex);
                    if (lengthofUsername == 0) {
                        usernameToReturn = fileName;
                    } else
                    {
                        String newString = fileName.Substring(usernameStartIndex, lengthofUsername);
                        usernameToReturn = newString;
                    }
            }
            catch (Exception e) {
                usernameToReturn = "";
            }

            return usernameToReturn;
        }

        /// <summary>
        /// For a zipped submission, returns a folder named after userName in the same directory as
        /// folderPath, so submissions/abc.zip gives submissions/abc; otherwise it returns
        /// folderPath unchanged. userName must be set before this is called.
        /// </summary>
        internal string GetUnzippedName()
        {

            if (isZippedFolder)
            {
                string parentDirectory = Path.GetDirectoryName(folderPath);
                unzippedFolderPath = Path.Combine(parentDirectory, userName);
                return unzippedFolderPath;
            }
            else
            {
                unzippedFolderPath = folderPath;
                return unzippedFolderPath;
            }
        }

        public List<SWFile> submittedFiles = new List<SWFile>();


        private string unzippedFolderPath;
    }

}
