/*
 * Holds the Version string that VersionRepository.GetVersion deserializes.
 */
using System;
using SQLite;

namespace IxnoZa.Model
{
    public class YDVersion
    {
        [MaxLength(36)]
        [Column("Version")]
        public string Version { get; set; }
    }
}
