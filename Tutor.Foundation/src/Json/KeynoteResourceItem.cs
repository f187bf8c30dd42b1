/*
 * Json.NET shapes for a lecture episode's detail and for a keynote resource descriptor.
 * LectureEpisodeDetailVO carries a LectureVO, which in turn nests a ProductVO, a RegionVO and a
 * GradeVO. KeynoteResourceItem holds the size and checksum of one resource and checks a file on
 * disk against them. OptOut plus JsonProperty maps each property to the named JSON key, and a key
 * absent from the JSON leaves a number at zero and a reference at null.
 */
using Tutor.Foundation.Json;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;
using Tutor.Foundation.Crypt;

namespace Tutor.Foundation.json
{
    [JsonObject(MemberSerialization.OptOut)]
    public class KeynoteResourceItem
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "resourceId")]
        public string ResourceId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "length")]
        public int Length { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "md5")]
        public string Md5 { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        /// <summary>
        /// Returns true when no checksum is stored, since there is nothing to compare against.
        /// Otherwise the file must exist, be exactly Length bytes long and hash to Md5. The size is
        /// checked first so that a file whose length already differs is never read in full; for
        /// example, a 1000-byte file against Length 1024 fails before any hashing.
        /// </summary>
        public bool validateKeynoteResource(string fileName)
        {
            if (string.IsNullOrWhiteSpace(Md5))
                return true;
            // FileInfo's constructor rejects malformed paths and Length throws when the file does
            // not exist, so any such failure is reported as a mismatch instead of escaping to the
            // caller.
            try
            {
                var file = new FileInfo(fileName);
                if (file.Length != Length)
                    return false;
            } catch
            {
                return false;
            }
            // Letter case is ignored, so a stored checksum that differs from Md5.ComputeFile's
            // output only in upper- versus lower-case letters still matches.
            if (!string.Equals(Tutor.Foundation.Crypt.Md5.ComputeFile(fileName), Md5, StringComparison.CurrentCultureIgnoreCase))
                return false;
            return true;
        }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class LectureEpisodeDetailVO : EpisodeDetailVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "lecture")]
        public LectureVO Lecture { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "IsKeynoteEditable")]
        public bool IsKeynoteEditable { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class LectureVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "episodeId")]
        public int EpisodeId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "teacherId")]
        public int TeacherId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startTime")]
        public long StartTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endTime")]
        public long EndTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Price is a double, so fractional amounts are kept as read, subject to floating-point
        /// rounding.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public double Price { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "studentLimit")]
        public int StudentLimit { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "grade")]
        public GradeVO Grade { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "content")]
        public string Content { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "imageIds")]
        public IEnumerable<string> ImageIds { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "updatedTime")]
        public long UpdatedTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "product")]
        public ProductVO Product { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "region")]
        public RegionVO Region { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "keynoteEditable")]
        public bool KeynoteEditable { get; set; }
    }

    [JsonObject(MemberSerialization.OptOut)]
    public class ProductVO
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "id")]
        public int Id { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "price")]
        public double Price { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "quantity")]
        public int Quantity { get; set; }
        
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "soldCount")]
        public int SoldCount { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "startSaleTime")]
        public long StartSaleTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "endSaleTime")]
        public long EndSaleTime { get; set; }
    }

    /// <summary>
    /// With no members, any JSON object under "region" deserializes to an empty instance and its
    /// fields are dropped.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class RegionVO
    {
    }
}
