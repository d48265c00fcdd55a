/*
 * Copies property values by reflection from one object onto another, matching properties by name.
 * A destination property can opt out by carrying CopyPropertyIgnoreAttribute.
 */
using System;
using System.Collections;
using System.Linq;

namespace LANNOLOR.Chart.ProfilePlot
{

    public static class Helper
    {
        /// <summary>
        /// Copies all simple properties from one object to another.
        /// </summary>
        public static void CopyPropertyValues(object source, object destination)
        {
            var destinationProperties = destination.GetType().GetProperties();
            foreach (var itemSource in source.GetType().GetProperties())
            {
                foreach (var item in destinationProperties)
                {
                    if (item.Name != itemSource.Name) continue;
                    // The destination type must be able to hold the source type, so a mismatched
                    // pair is skipped instead of failing in SetValue.
                    if (!item.PropertyType.IsAssignableFrom(itemSource.PropertyType)) continue;
                    if (!item.CanWrite) continue;
                    // Collections are skipped, while string counts as a plain value even though it
                    // is IEnumerable, so lists are not copied across.
                    if (item.PropertyType != typeof (string) && typeof (IEnumerable).IsAssignableFrom(item.PropertyType))
                        continue;
                    // The ignore attribute is looked for on the destination property only.
                    if (item.GetCustomAttributes(false).Any(a => a is CopyPropertyIgnoreAttribute)) continue;
                    item.SetValue(destination, itemSource.GetValue(source, new object[] {}), new object[] {});
                    break;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CopyPropertyIgnoreAttribute : Attribute
    {
        public CopyPropertyIgnoreAttribute()
        {
        }
    }
}
