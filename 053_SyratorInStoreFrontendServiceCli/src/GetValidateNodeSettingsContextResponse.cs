/*
 * Response that gives a group id plus lists of integer image and sound ids and of Guid location
 * and web content ids.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.ClientService.Messages
{
    public class GetValidateNodeSettingsContextResponse
    {
        public Guid GroupId { get; set; }
        /// <summary>
        /// None of these lists is initialized, so each may be null.
        /// </summary>
        public List<int> ImageIds { get; set; }
        public List<Guid> LocationIds { get; set; }
        public List<int> SoundIds { get; set; }
        public List<Guid> WebContentIds { get; set; }
    }
}
