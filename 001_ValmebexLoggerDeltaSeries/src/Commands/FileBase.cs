using Valmebex.Logger.DeltaSeries.Fields;
using System.Text.RegularExpressions;

namespace Valmebex.Logger.DeltaSeries.Commands
{
    //The file commands aren't like our usual commands. Instead of a prefix followed by params seperated by commas, we have a prefix, 
    //followed by one param (the filepath), followed by the number of characters in the file contents
    //followed by the contents of the file (no carriage returns, because that's how we tell the DSCP we're finished).
    //e.g. #dfwr=\File.txt,15
    //\nOur line 1\n
    //a = 320.5
    //c = 98.4
    //Lovely.
    public abstract class FileBase : DeltaCommand
    {
        /// <summary>
        /// Case-insensitive. The backslash before the path is optional, line breaks after the size
        /// are skipped, and (?s) lets the content group run across lines.
        /// </summary>
        private string regex = @"(?i)^[{0},{1}]{2}=\\?{3},(?<filesize>\d+)[\r\n]*(?s)(?<content>.*)";

        public abstract byte[] GetFileContents();

        /// <summary>
        /// The command prefix is always FILEREAD_PREFIX, whatever file command derives from this
        /// class.
        /// </summary>
        public FileBase(string filePath, string sendPrefix = "#", string receivePrefix = "d") : base(FileRead.FILEREAD_PREFIX, sendPrefix, receivePrefix) 
        {
            // The path field is always included when the command is sent.
            this.Fields.Add(new FieldString(filePath) { Priority = FieldPriority.Always });
        }

        public FieldString FilePath { get { return (FieldString)Fields[0]; } }

        public int FileLength { get { return GetFileContents().Length; } }

        public virtual bool ParseContent(string content) { return true; }

        public override bool VerifyResponse(string a_Data)
        {
            return Regex.IsMatch(a_Data, BuildRegex());
        }

        protected override bool OnParse(string strCommand, out CommandFormatErrorReport error)
        {
            // When the pattern matches, the ParseContent result replaces the base result.
            var result = base.OnParse(strCommand, out error);

            var m = Regex.Match(strCommand, BuildRegex());
            if (m.Success)
            {
                result = ParseContent(m.Groups["content"].Value);
            }
            return result;
        }

        /// <summary>
        /// The "#" and "d" prefixes are fixed here, not taken from the constructor. The prefix and
        /// path are escaped so that backslashes and dots match literally.
        /// </summary>
        private string BuildRegex() { return string.Format(regex, Regex.Escape("#"), Regex.Escape("d"), Regex.Escape(CommandPrefix), Regex.Escape(FilePath.Value)); }
        
    }
}
