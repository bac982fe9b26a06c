/*
 * The factory is given a mocked connector whose only setting is an integer Timeout, plus a
 * directory whose stored Timeout is not a number. Adding that directory must report it as not
 * configured. The factory's list must still hold exactly that directory's id.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.Common.Ioc;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using Moq;
using Repository.Domain.Model;
using Repository.Users.Factories;
using Repository.Users.Support;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The user directory factory keeps each directory it sets up, a failed one too, so it is still listed.
    /// </summary>
    public class UserDirectoryFactoryTests
    {
        [Fact]
        public void A_directory_whose_setting_the_connector_refuses_is_listed_as_not_configured()
        {
            var connector = new Mock<IUserDirectoryConnector>();
            connector.Setup(c => c.GetConfiguration()).Returns(new[] { new UdcSetting("Timeout", _ => "", _ => "", false, SettingType.Int, "240") });
            var connectors = new Mock<IUserDirectoryConnectorFactory>();
            connectors.Setup(f => f.CreateInstance("Udc")).Returns(connector.Object);
            var factory = new UserDirectoryFactory(new Mock<IQSLogManager> { DefaultValue = DefaultValue.Mock }.Object, connectors.Object,
                new UserDirectorySettingTools(), new Mock<IWorkScope>().Object);
            // "abc" cannot be read as the Int the connector declares for Timeout, and that is what
            // makes the directory's set-up fail.
            var directory = new UserDirectory { ID = Guid.NewGuid(), Type = "Udc", Settings = new List<UserDirectorySettings> { new UserDirectorySettings { Name = "Timeout", Value = "abc" } } };

            Assert.False(factory.AddUserDirectory(directory).Configured);
            Assert.Equal(new[] { directory.ID }, factory.GetAllUserDirectories().Keys);
        }
    }
}
