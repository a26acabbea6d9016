/*
 * Holds extra key and value tags as a list for XML, with TagDictionary as a dictionary view
 * rebuilt on each read.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Request.Model
{
    public class AdditionalTags : IAdditionalTags
    {
        public AdditionalTags()
        {
            // Starting with an empty list lets TagDictionary be read on a new instance without
            // throwing.
            Tags = new List<Tag>();
        }

        [XmlArray]
        [XmlArrayItem(ElementName = "Tag")]
        public List<Tag> Tags { get; set; }

        [XmlIgnore]
        public Dictionary<string, string> TagDictionary
        {
            // Builds a new dictionary on each call, so edits to it do not reach Tags. A duplicate
            // or null Key throws.
            get => Tags.ToDictionary(tl => tl.Key, tl => tl.Value);

            set => Tags = value.Select(v => new Tag { Key = v.Key, Value = v.Value }).ToList();
        }
    }
}
