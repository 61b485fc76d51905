namespace FirmwareFinderRewrite
{
    /// <summary>
    /// One language block of a changelog.xml: the language name and its joined feature texts.
    /// </summary>
    public class ChangelogEnum
    {
        public string language;
        public string changelog;

        public ChangelogEnum(string language, string changelog)
        {
            this.language = language;
            this.changelog = changelog;
        }
    }
}
