/*
 * SQLite row keyed by LastUpdatedDateID, holding counts and an integer UpdatedType. UpdatedDate is
 * kept as a string, not a DateTime, so BaseRepository's storeDateTimeAsTicks setting does not
 * convert it.
 */
using SQLite;

namespace IxnoZa.Model
{
    [Table("LastUpdatedDate")]
    public class LastUpdatedDate
    {
        [PrimaryKey]
        [Column("LastUpdatedDateID")]
        public int LastUpdatedDateID { get; set; }

        [Column("TotalCount")]
        public int TotalCount { get; set; }

        [Column("UpdatedDate")]
        public string UpdatedDate { get; set; }

        [Column("UpdatedCount")]
        public int UpdatedCount { get; set; }

        [Column("UpdatedType")]
        public int UpdatedType { get; set; }
    }
}
