/*
 * Round-trip tests for ProxyProvider's RSA, DES and password functions, using the keys and
 * settings loaded by the shared host setup. Each test checks that the plain text does not show in
 * the encrypted form and that it comes back unchanged where decryption is offered.
 */
using System;
using System.Linq;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement;
using VelneNix.Shared.BusinessLayer.Principals;
using Xunit;

namespace VelneNix.Tests.Shared
{
    [Collection(SharedSettingsCollection.Name)]
    public class ProxyProviderTests
    {
        public ProxyProviderTests()
        {
            SharedSettings.Use();
        }

        [Fact]
        public void TextEncryptedWithThePublicKeyDecryptsWithThePrivateKey()
        {
            // The key pair comes from the configuration manager, so these tests depend on the keys
            // the host setup loads.
            var keys = ShConfigurationManager.Instance.Keys;
            // Longer than one 1024-bit RSA block.
            var text = string.Join("@@", Enumerable.Repeat("05032021 9:07:30@@" + Guid.NewGuid(), 4));

            // Only the public key is given for encryption; the decrypt call below needs the XML
            // holding both keys, with the same key size of 1024.
            var encrypted = ProxyProvider.EncryptText(text, 1024, keys.PublicKeyXml);

            Assert.DoesNotContain("05032021", encrypted);
            Assert.Equal(text, ProxyProvider.DecryptText(encrypted, 1024, keys.PrivateAndPublicKeyXml));
        }

        [Fact]
        public void DesEncryptionRoundTripsUnderTheConfiguredKey()
        {
            // No key is passed, so encryption and decryption both rely on the DES key in the
            // settings.
            var encrypted = ProxyProvider.EncryptDES("Server=db;Password=p@ss");

            Assert.NotEqual("Server=db;Password=p@ss", encrypted);
            Assert.Equal("Server=db;Password=p@ss", ProxyProvider.DecryptDES(encrypted));
        }

        [Fact]
        public void StoredPasswordFormDependsOnUserAndPassword()
        {
            // The first assertion shows the stored form is deterministic; the next two show that
            // changing either the user name or the password changes it.
            var stored = ProxyProvider.EncryptPassword("buyer", "s3cret");

            Assert.Equal(stored, ProxyProvider.EncryptPassword("buyer", "s3cret"));
            Assert.NotEqual(stored, ProxyProvider.EncryptPassword("approver", "s3cret"));
            Assert.NotEqual(stored, ProxyProvider.EncryptPassword("buyer", "s3cret2"));
            Assert.DoesNotContain("s3cret", stored);
        }
    }
}
