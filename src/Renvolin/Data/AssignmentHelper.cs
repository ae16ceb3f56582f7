/*
 * Gets a user name from a path's file name, without its extension. The name is either the text
 * between the configured begin and end identifiers or the first match of the configured regular
 * expression. Any exception returns an empty string.
 */
using System;
using System.IO;
using Renvolin.ConfigurationNS;

namespace Renvolin.Data
{
    public static class AssignmentHelper
    {
        public static string ExtractUserName(string fileNameOriginal)
        {
            String fileName = Path.GetFileNameWithoutExtension(fileNameOriginal);
            string usernameToReturn;
            try
            {
                if (!Config.UseRegularExpression)
                {
                    // The name and both identifiers are lowercased, so matching ignores case and
                    // this branch returns a lowercase name.
                    fileName = fileName.ToLower();
                    int indexOfBeginIdentifier = fileName.Length;
                    int usernameStartIndex = fileName.Length;

                    string configBeginIdentifier = Config.UsernameBeginIdentifier;
                    configBeginIdentifier = configBeginIdentifier.ToLower();
                    // The start is just past the begin identifier. For example, "hw1_jsmith-final"
                    // with "_" and "-" gives a start of 3+1=4, the "-" at 10 and a length of 6, so
                    // the result is "jsmith".
                    indexOfBeginIdentifier = fileName.IndexOf(configBeginIdentifier) + configBeginIdentifier.Length;
                    if (indexOfBeginIdentifier < usernameStartIndex)
                    {
                        usernameStartIndex = indexOfBeginIdentifier;
                    }

                    int usernameEndIndex = fileName.Length;
                    string configEndIdentifier = Config.UsernameEndIdentifier;
                    configEndIdentifier = configEndIdentifier.ToLower();
                    int indexOfEndIdentifier = fileName.IndexOf(configEndIdentifier, usernameStartIndex);
                    // If no end identifier follows the start, the name runs to the end of the file
                    // name.
                    if (indexOfEndIdentifier < usernameEndIndex && indexOfEndIdentifier != -1)
                    {
                        usernameEndIndex = indexOfEndIdentifier;
                    }

                    int lengthofUsername = Math.Abs(usernameEndIndex - usernameStartIndex);
                    // An empty span returns the whole lowercased file name.
                    if (lengthofUsername == 0)
                    {
                        usernameToReturn = fileName;
                    }
                    else
                    {
                        String newString = fileName.Substring(usernameStartIndex, lengthofUsername);
                        usernameToReturn = newString;
                    }
                }
                else
                {//if regular expression

                    // The match is made on the file name's original case and returned as found.
                    // With no match, the lowercased file name is used.
                    System.Text.RegularExpressions.Match regExMatch = System.Text.RegularExpressions.Regex.Match(fileName, Config.RegularExpressionSyntax);
                    string newFileName = regExMatch.Value;
                    if (newFileName.Length == 0)
                    {
                        usernameToReturn = fileName.ToLower();
                    }
                    else
                    {
                        usernameToReturn = newFileName;
                    }
                }
            }
            catch (Exception e)
            {
                // A null identifier or an invalid pattern throws, and an empty string is returned.
                usernameToReturn = "";
            }

            return usernameToReturn;
        }
    }
}
