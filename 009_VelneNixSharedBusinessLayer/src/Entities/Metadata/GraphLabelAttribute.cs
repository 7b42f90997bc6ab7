using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    /// <summary>
    /// Marker only: flags a member as a chart label in reports, paired with GraphValueAttribute.
    /// </summary>
    public class GraphLabelAttribute : Attribute {
        // Для графиков в отчетах. Класс полностью идентичный GraphValueAttribute,
        // но логически нужен в явном виде для понимания, что это для графиков.
        public GraphLabelAttribute()
            :base() {        
        }
    }
}
