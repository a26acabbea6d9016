/*
 * Gives Beanstalk its own single-use promotion processor options type, adding no settings of its
 * own.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class BeanstalkOptions : SingleUsePromotionProcessorOptions
	{
	}
}
