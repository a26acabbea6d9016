/*
 * Returns a group id with lists of image, location, sound and web content ids; none of these lists
 * is created by default.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetValidateNodeSettingsContextResponse
	{
		public Guid GroupId { get; set; }
		public List<int> ImageIds { get; set; }
		public List<Guid> LocationIds { get; set; }
		public List<int> SoundIds { get; set; }
		public List<Guid> WebContentIds { get; set; }
	}
}
