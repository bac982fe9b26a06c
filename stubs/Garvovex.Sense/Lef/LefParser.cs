// Stand-in for the maker's licence enabler file (LEF) parsers, Garvovex.Sense.Lef.ILefParser and
// Garvovex.Sense.LEF.IQSLEFParser. A LEF is only accepted when its signature verifies against the maker's key,
// which is not part of this project, so the stand-in accepts none: ParseLef is false for every text, no
// feature is ever read from an unverified file, no serial passes and the licence server cannot be reached.
// The licence checks of the service stay in force and see every licence as invalid.
using System;
using System.Collections.Generic;

namespace Garvovex.Sense.Lef
{
    /// <summary>One licence feature (NAME;VALUE line) of a verified LEF.</summary>
    public class LefFeature
    {
        public LefFeature(string name, string value, string start = null, string end = null)
        {
            Name = name;
            Value = value;
            Start = start;
            End = end;
        }

        public string Name { get; }

        public string Value { get; }

        /// <summary>First day the feature holds, as written in the LEF; null when unbounded.</summary>
        public string Start { get; }

        /// <summary>Last day the feature holds, as written in the LEF; null when unbounded.</summary>
        public string End { get; }
    }

    public interface ILefParser
    {
        bool ParseLef(string lef);

        List<LefFeature> GetFeatures(string name);

        LefFeature GetFeature(string name);

        bool IsBlacklisted();

        bool IsSerialOk(string serial);

        string GetLefFromNet(string serial, string version, string name, string organization);
    }

    public class LefParser : ILefParser
    {
        private readonly List<LefFeature> _features = new List<LefFeature>();

        public bool ParseLef(string lef)
        {
            // No verification key: the file cannot be shown to come from the maker.
            _features.Clear();
            return false;
        }

        public List<LefFeature> GetFeatures(string name)
        {
            return _features.FindAll(feature => string.Equals(feature.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public LefFeature GetFeature(string name)
        {
            return GetFeatures(name).Find(feature => true);
        }

        public bool IsBlacklisted()
        {
            return _features.Count == 0;
        }

        public bool IsSerialOk(string serial)
        {
            return false;
        }

        public string GetLefFromNet(string serial, string version, string name, string organization)
        {
            throw new InvalidOperationException("The licence server cannot be reached from this installation.");
        }
    }
}

namespace Garvovex.Sense.LEF
{
    /// <summary>One licence feature of a verified LEF (older parser).</summary>
    public class LEFFeature
    {
        public LEFFeature(string name, string value, string start = null, string end = null)
        {
            Name = name;
            Value = value;
            Start = start;
            End = end;
        }

        public string Name { get; }

        public string Value { get; }

        /// <summary>First day the feature holds, as written in the LEF; null when unbounded.</summary>
        public string Start { get; }

        /// <summary>Last day the feature holds, as written in the LEF; null when unbounded.</summary>
        public string End { get; }
    }

    public interface IQSLEFParser
    {
        bool ParseLEF(string lef);

        List<LEFFeature> GetFeatures(string name);

        LEFFeature GetFeature(string name);

        bool IsBlacklisted();

        bool IsSerialOk(string serial);

        string GetLEFFromNet(string serial, string version, string name, string organization);
    }

    public class QSLEFParser : IQSLEFParser
    {
        private readonly Garvovex.Sense.Lef.LefParser _parser = new Garvovex.Sense.Lef.LefParser();

        public bool ParseLEF(string lef) => _parser.ParseLef(lef);

        public List<LEFFeature> GetFeatures(string name) =>
            _parser.GetFeatures(name).ConvertAll(feature => new LEFFeature(feature.Name, feature.Value, feature.Start, feature.End));

        public LEFFeature GetFeature(string name) => GetFeatures(name).Find(feature => true);

        public bool IsBlacklisted() => _parser.IsBlacklisted();

        public bool IsSerialOk(string serial) => _parser.IsSerialOk(serial);

        public string GetLEFFromNet(string serial, string version, string name, string organization) =>
            _parser.GetLefFromNet(serial, version, name, organization);
    }
}
