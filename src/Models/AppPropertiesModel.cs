/*
 * Holds the name of the last model file as an optional string property.
 */
namespace LongLine.Models
{
    public class AppPropertiesModel
    {
        public string? LastModelFileName { get; set; }
    }
}
