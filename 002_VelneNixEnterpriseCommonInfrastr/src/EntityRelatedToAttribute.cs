/*
 * Attribute that ties a member to a report entity type and can also mark it as search criteria
 * with a named criteria partial. Each constructor fills a different set of fields. Members left
 * unset keep their defaults: IsSearchCriteria false, CriteriaPartial empty, and EntityTypes null.
 */
using System;
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;

namespace VelneNix.Enterprise.Common.Infrastructure
{
    public class EntityRelatedToAttribute : Attribute
    {
        public ReportEntityType EntityRelatedType
        {
            get { return entityRelatedType; }
            set { entityRelatedType = value; }
        }

        public bool IsSearchCriteria
        {
            get { return isSearchCriteria; }
            set { isSearchCriteria = value; }
        }

        public string CriteriaPartial
        {
            get { return criteriaPartial; }
            set { criteriaPartial = value; }
        }

        public ReportEntityType[] EntityTypes
        {
            get { return entityTypes; }
            set { entityTypes = value; }
        }

        private ReportEntityType entityRelatedType;
        private bool isSearchCriteria = false;
        private string criteriaPartial = string.Empty;
        private ReportEntityType[] entityTypes;

        public EntityRelatedToAttribute()
        {
        }

        public EntityRelatedToAttribute(ReportEntityType entityType)
        {
            this.entityRelatedType = entityType;
        }

        /// <summary>
        /// Of the four constructors, only this one sets IsSearchCriteria to true, together with the
        /// partial name.
        /// </summary>
        public EntityRelatedToAttribute(ReportEntityType entityType, string criteriaPartial)
        {
            this.isSearchCriteria = true;
            this.entityRelatedType = entityType;
            this.criteriaPartial = criteriaPartial;
        }

        /// <summary>
        /// Only the array is stored here: EntityRelatedType keeps its default value and
        /// IsSearchCriteria stays false.
        /// </summary>
        public EntityRelatedToAttribute(ReportEntityType[] entityTypes, string criteriaPartial)
        {
            this.entityTypes = entityTypes;
        }
    }
}
