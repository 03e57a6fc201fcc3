/*
 * Carries a feedback entry: name, email, a remark of up to 1000 characters and platform. Column
 * names are set, but there is no table or key attribute.
 */
using IxnoZa.Helper;
using SQLite;

namespace IxnoZa.Model
{
    public class FeedbackInfo
    {
        [MaxLength(255)]
        [Column("name")]
        public string name { get; set; }

        [MaxLength(255)]
        [Column("emails")]
        public string emails { get; set; }

        [MaxLength(1000)]
        [Column("remark")]
        public string remark { get; set; }

        [MaxLength(50)]
        [Column("user_platform")]
        public string user_platform { get; set; }
    }
}
