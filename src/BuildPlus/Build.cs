/*
 * Serializable record of a build: a version number, release notes left out of XML output, and a
 * list of versions whose first entry counts as current.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;

namespace BuildPlus
{
    [Serializable]
    public class Build : XmlSerializableData<Build>
    {
        public int xmlVersion;
        [XmlIgnore]
        public String releaseNotes;
        public List<Version> versions = new List<Version>();

        public Version CurrentVersion
        {
            get
            {
                // Index 0 is treated as current, and an empty list returns null.
                if(versions.Count > 0)
                {
                    return versions[0];
                }
                return null;
            }
        }

        public override void PreSerialize()
        {
            base.PreSerialize();
            // Passes the pre-serialize step on to every version.
            foreach(Version version in versions)
            {
                version.PreSerialize();
            }
        }

    }
}
