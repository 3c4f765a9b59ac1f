/*
 * Records the database schema version with its install and update timestamps.
 */
namespace Peldetix.Toolbox.Database.Entities {
    using System;
    
    [Serializable]
    public class DBVersion
    {
        #region Constructors

        public DBVersion()
        {
            // A new row starts at version 1 unless the caller sets Version afterwards.
            Version = 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Primary key in database
        /// </summary>
        public int Id { get; set; }

        public DateTime InstallDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public int Version { get; set; }

        #endregion
    }
}
