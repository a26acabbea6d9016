using Syrator.Foundation;
using System.Linq;
using System.Collections.Generic;
using System;

namespace Pos
{
    /// <summary>
    /// A list of job menus that picks the active menu id for a moment in time.
    /// </summary>
    [Serializable]
    public class JobMenus : List<JobMenu>, ISerialize, IXmlSerialize
    {
        /// <summary>
        /// Determines the job menu id for the specified date and time.
        /// </summary>
        /// <param name="dtTime">The date and time to evaluate.</param>
        /// <returns>The job menu id.</returns>
        public int GetMenuForTime(DateTime dtTime)
        {
            // Menus are checked in list order and the first match wins, so overlapping menus
            // resolve by position.
            foreach (JobMenu menu in this)
            {
                if (!menu.IsDeleted)
                {
                    if (dtTime.DayOfWeek == DayOfWeek.Sunday && menu.Sunday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Monday && menu.Monday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Tuesday && menu.Tuesday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Wednesday && menu.Wednesday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Thursday && menu.Thursday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Friday && menu.Friday == false)
                    {
                        continue;
                    }

                    if (dtTime.DayOfWeek == DayOfWeek.Saturday && menu.Saturday == false)
                    {
                        continue;
                    }

                    // The comparison is strict, so a time exactly equal to a menu's start does not
                    // select that menu.
                    if (dtTime.TimeOfDay > menu.StartTime.TimeOfDay)
                    {
                        // The end is looked up by menu.Id, so a duplicate Id makes the lookup use
                        // the first menu with that Id.
                        DateTime dtEnd = GetEndTime(menu.Id);

                        if (dtTime.TimeOfDay <= dtEnd.TimeOfDay)
                        {
                            return menu.MenuId;
                        }
                    }
                }
            }

            // 0 means no menu covers the given day and time.
            return 0;
        }

        /// <summary>
        /// Gets the date and time that the job menu with the specified job menu id ends.
        /// </summary>
        /// <param name="jobMenuId">The job menu id.</param>
        /// <returns>The date and time that the job menu ends.</returns>
        /// <remarks>Returns DateTime.MinValue if the job menu id is not found.</remarks>
        public DateTime GetEndTime(int jobMenuId)
        {
            JobMenu jm = this.FirstOrDefault(i => i.Id == jobMenuId);

            if (jm == null)
            {
                return DateTime.MinValue;
            }

            return GetEndTime(jm);
        }

        /// <summary>
        /// Gets the date and time that the specified job menu ends.
        /// </summary>
        /// <param name="jobMenu">The job menu.</param>
        /// <returns>The date and time that the job menu ends.</returns>
        public DateTime GetEndTime(JobMenu jobMenu)
        {
            // The end is the start of the next later non-deleted menu across all days, regardless
            // of which weekdays each menu covers.
            JobMenu jm = this.Where(d => d.StartTime > jobMenu.StartTime && !d.IsDeleted).OrderBy(d => d.StartTime).FirstOrDefault();

            if (jm != null)
            {
                // Ending one millisecond earlier keeps adjacent menus from both matching the
                // boundary instant; a next start of 11:00 gives an end of 10:59:59.999.
                return jm.StartTime.AddMilliseconds(-1);
            }
            else
            {
                // With no later menu, the end is 23:59:59.999 on the first day, covering the rest
                // of the day.
                return new DateTime(1, 1, 2, 0, 0, 0).AddMilliseconds(-1);
            }
        }

        void ISerialize.Read(IReader reader)
        {
            int count = reader.ReadInt32();
            // Pre-sizing avoids regrowing the list while the counted items are read.
            Capacity = count;

            for (int i = 0; i < count; i++)
            {
                var item = reader.ReadObject<JobMenu>();
                Add(item);
            }
        }

        void ISerialize.Write(IWriter writer)
        {
            // The count is written first so Read knows how many objects follow.
            writer.WriteInt32(Count);

            foreach (JobMenu item in this)
            {
                writer.WriteObject(item);
            }
        }

        void IXmlSerialize.Read(IXmlReader reader)
        {
            reader.ReadObjectListItems(nameof(JobMenu), this);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            writer.WriteObjectListItems(nameof(JobMenu), this);
        }
    }
}
