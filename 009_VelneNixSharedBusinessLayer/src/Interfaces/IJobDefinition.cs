/*
 * A job named by assembly, namespace, class and method, with a log level, flags, a schedule held
 * both by id and as an object, and its parameters.
 */
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.BusinessLayer.Interfaces
{
    public interface IJobDefinition
    {
        int Id { get; }
        string Name { get; set; }
        string Assembly { get; set; }
        string Namespace { get; set; }
        string Class { get; set; }
        string Method { get; set; }
        string LogLevel { get; set; }
        bool IsActive { get; set; }
        bool IsArchived { get; set; }

        int ScheduleId { get; set; }
        ISchedule Schedule { get; set; }

        List<IJobDefinitionParameters> Parameters { get; set; }
    }

    /// <summary>
    /// Each parameter holds its type and value as strings, ref and out flags, and a link back to
    /// its job by id and as an object.
    /// </summary>
    public interface IJobDefinitionParameters
    {
        int Id { get; }
        string Name { get; set; }
        string Type { get; set; }
        string Value { get; set; }
        bool IsRef { get; set; }
        bool IsOut { get; set; }

        int JobDefinitionId { get; set; }
        IJobDefinition JobDefinition { get; set; }
    }
}
