using System;

namespace VelneNix.Shared.BusinessLayer.Entities.Metadata {
    /// <summary>
    /// Marker only: flags a member as a chart value in reports, paired with GraphLabelAttribute.
    /// </summary>
    public class GraphValueAttribute : Attribute {
        // Для графиков в отчетах. Класс полностью идентичный GraphLabelAttribute,
        // но логически нужен в явном виде для понимания, что это для графиков.
        public GraphValueAttribute()
            :base() {        
        }
    }
}
