/*
 * Anything that builds a mail message and carries optional entity ids and a unique identifier.
 */
using System;
using System.Net.Mail;

namespace VelneNix.Shared.BusinessLayer.Email.Interface
{
    public interface IHaveMailMessage
    {
        MailMessage GetMailMessage();

        int? EntityId { get; set; }

        int? EntityTypeId { get; set; }

        Guid? UniqueIdentifier { get; set; }
    }
}
