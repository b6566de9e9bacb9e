using System;

namespace BuildPlus
{
    /// <summary>
    /// One entry of Build.versions. It lives in BuildPlus, so Build's "Version" means this class
    /// and not System.Version.
    /// </summary>
    [Serializable]
    public class Version
    {
        public string version;

        /// <summary>
        /// Called by Build.PreSerialize before a save; a version string needs no preparing.
        /// </summary>
        public void PreSerialize()
        {
        }
    }
}
