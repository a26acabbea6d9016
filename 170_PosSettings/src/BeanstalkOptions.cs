using System.Runtime.Serialization;

namespace Pos.Settings
{
/// <summary>
/// The options from Beanstalk.
/// </summary>
/// <remarks>
/// These need to be in a DataContract because they are contained in PromotionsOptions which is in a DataContract
/// </remarks>
[DataContract]
public class BeanstalkOptions : SingleUsePromotionProcessorOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BeanstalkOptions"/> class.
    /// </summary>
    public BeanstalkOptions()
        : base(SingleUsePromotionProcessor.Beanstalk)
    {
    }
}
}
