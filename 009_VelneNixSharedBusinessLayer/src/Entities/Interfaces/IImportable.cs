/*
 * Import and Validate both append severity and message pairs to a list passed by ref, and take
 * free-form extra arguments.
 */
using VelneNix.Shared.BusinessLayer.Enums;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Entities.Interfaces
{
    public interface IImportable
    {
        void Import(ref IList<Tuple<ImportErrorSeverity, string>> importErrors, params object[] args);

        void Validate(ref IList<Tuple<ImportErrorSeverity, string>> validationErrors, params object[] args);
    }
}
