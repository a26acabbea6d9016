using System;

namespace SELVARA.Console
{
    /// <summary>
    /// One command-line flag that CommandLineHandler knows: its name, the kind of value it takes,
    /// the value used when it is not given and its help texts.
    /// </summary>
    public class CommandLineParameter
    {
        public enum ParamType
        {
            FlagOnly,
            String,
            StringArray,
            NumericString,
            Integer,
            FilePath,
            FilePathWildcard,
            ExistingFilePath,
            ExistingFilePathWildcard,
            DirectoryPath,
            ExistingDirectoryPath
        }

        public String name;
        public ParamType type;
        public Object defaultValue;
        public String shortDesc;
        public String longDesc;
        public bool required;
        public bool defaultUsed;

        public CommandLineParameter(String flagName, ParamType flagType, Object flagDefaultValue, String flagShortDesc, String flagLongDesc)
        {
            name = flagName;
            type = flagType;
            defaultValue = flagDefaultValue;
            shortDesc = flagShortDesc;
            longDesc = flagLongDesc;
        }
    }
}
