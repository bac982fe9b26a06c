/*
 * Builds a container holding the rules engine module and only the named Repository.Core types,
 * with the object fetcher and engine util mocked. It then loads the default seeded security rules
 * and one extra generic rule into the rule cache. The tests check stream access for a RootAdmin
 * user against an ordinary user, the audit result, generic rule rights on system notifications,
 * and the validator's exact messages for rules that do not parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Cache;
using Moq;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Seeding;
using Repository.Domain.Model;
using Repository.Domain.Validation;
using Xunit;
using Environment = Repository.Core.Security.Environment;

namespace Rules.Tests
{
    /// <summary>
    /// 017's rule engines and rule validator as the service's container joins them: the rules engine module, the
    /// engines from Repository.Core, and the seeded rules in the rule cache.
    /// </summary>
    public class RuleEngineTests
    {
        /// <summary>
        /// Matched by simple type name; all other types in that assembly stay unregistered.
        /// </summary>
        private static readonly string[] CoreTypes = { "SecurityRuleEngine", "GenericRuleEngine", "UserActionLimiter", "RulesEngineAuditLogSetting", "SystemRuleValidatorExtended" };

        private readonly IContainer _container;
        /// <summary>
        /// Anna holds the RootAdmin role, and Bob has no roles.
        /// </summary>
        private readonly User _admin = new User { ID = Guid.NewGuid(), UserId = "anna", UserDirectory = "CORP", Name = "Anna", Roles = new[] { "RootAdmin" } };
        private readonly User _user = new User { ID = Guid.NewGuid(), UserId = "bob", UserDirectory = "CORP", Name = "Bob" };

        public RuleEngineTests()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<RulesEngineIoCModule>();
            builder.RegisterAssemblyTypes(typeof(ISecurityRuleEngine).Assembly).Where(t => CoreTypes.Contains(t.Name)).AsImplementedInterfaces();
            builder.RegisterInstance(new Mock<IResourceObjectFetcher>().Object).As<IResourceObjectFetcher>();
            builder.RegisterInstance(new Mock<IRulesEngineUtil>().Object).As<IRulesEngineUtil>();
            _container = builder.Build();

            // The extra generic rule gives its Actions value of 2 to users who are targeted
            // directly or through a group.
            var rules = SecurityRuleSeeder.GetDefaultSecurityRules().Concat(new[]
            {
                new SystemRule { Name = "ExpandSystemNotification", Rule = "subject.targetGroups = resource.group or subject.targetUsers = resource", ResourceFilter = "User_*", Actions = 2, Category = "Generic" }
            }).ToList();
            // Every rule gets a fresh ID before it is turned into a rule container.
            rules.ForEach(rule => rule.ID = Guid.NewGuid());
            _container.Resolve<IRuleCache>().Initialize(rules.Select(rule => rule.ToRuleContainer()).ToList());
        }

        /// <summary>
        /// The stream belongs to a third user, so neither test user gains access as its owner.
        /// </summary>
        private Stream NewStream() => new Stream { ID = Guid.NewGuid(), Name = "Sales", Owner = new User { ID = Guid.NewGuid(), UserId = "carl", UserDirectory = "CORP" } };

        [Fact]
        public void SeededRuleGrantsAdminRoleReadOnStreamAndDeniesOrdinaryUser()
        {
            var engine = _container.Resolve<ISecurityRuleEngine>();
            var stream = NewStream();

            // The RootAdmin rule grants Anna read access. Bob matches no rule that allows it.
            Assert.True(engine.EvaluateAccess(_admin, new Environment(), stream, SecurityActions.Read));
            Assert.False(engine.EvaluateAccess(_user, new Environment(), stream, SecurityActions.Read));
        }

        [Fact]
        public void AuditReturnsTheRightsTheRuleGives()
        {
            var results = _container.Resolve<ISecurityRuleEngine>().AuditAccess(_admin, new Environment(), NewStream()).ToList();

            // Exactly one allowing result is expected, from the RootAdmin rule, with every action
            // bit set (uint.MaxValue).
            var granting = Assert.Single(results, result => result.Allowed);
            Assert.Equal("RootAdmin", granting.RuleContainer.SourceRule.Name);
            Assert.Equal(uint.MaxValue, granting.RuleContainer.ActionsBitMask);
        }

        [Fact]
        public void GenericRuleEvaluateGivesTheRuleActionsToTargetedSubjects()
        {
            var target = new SystemNotification { ID = Guid.NewGuid(), TargetUsers = new List<User> { _user } };
            var other = new SystemNotification { ID = Guid.NewGuid(), TargetGroups = new[] { "sales" } };
            // Bob's group is "Sales" and the notification's target group is "sales". The test
            // expects this to match anyway, so the comparison ignores case.
            _user.Attributes = new List<UserAttribute> { new UserAttribute { AttributeType = "group", AttributeValue = "Sales" } };
            var subjects = new Dictionary<Type, List<Garvovex.RulesEngine.Interfaces.IResourceObject>> { { typeof(SystemNotification), new List<Garvovex.RulesEngine.Interfaces.IResourceObject> { target, other } } };

            var rights = _container.Resolve<IGenericRuleEngine>().GetSubjectRights(subjects, _user, "User").ToDictionary(r => r.Item1.ID, r => r.Item2);
            var adminRights = _container.Resolve<IGenericRuleEngine>().GetSubjectRights(subjects, _admin, "User").ToDictionary(r => r.Item1.ID, r => r.Item2);

            // Bob gets the rule's Actions value, 2, on the notification that targets him directly
            // and on the one that targets his group.
            Assert.Equal(2L, rights[target.ID]);
            Assert.Equal(2L, rights[other.ID]);
            // Anna is neither targeted nor in the group, so she gets 0.
            Assert.Equal(0L, adminRights[target.ID]);
        }

        /// <summary>
        /// Positions count from 1. In the first rule "user.name" fills positions 1 to 9, the space
        /// is 10 and '#' is 11.
        /// </summary>
        [Theory]
        [InlineData("user.name # \"x\"", "Illegal character at line 1, position 11.")]
        [InlineData("user.roles = \"x\" and", "Expected string,number,true,false,identifier,(,!,not but found end of rule.")]
        public void RuleWithSyntaxErrorIsRejectedByTheValidator(string ruleText, string message)
        {
            var rule = new SystemRule { Name = "Broken", Category = "Security", Type = "Custom", ResourceFilter = "Stream_*", Rule = ruleText, Actions = 2 };

            // The check is run as an Add; brokenRules collects each error text.
            var valid = _container.Resolve<IValidator<SystemRule>>().IsValid(rule, ValidatorPersistenceOperation.Add, out var brokenRules);

            Assert.False(valid);
            Assert.Contains(brokenRules, broken => broken.ErrorText == message);
        }
    }
}
