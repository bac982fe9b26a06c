/*
 * Extends the system rule validator with two more checks: one on the subcategory, and one on the
 * rule text's syntax through the injected IRuleParser. The base class's rules are yielded first.
 * Lexer and parse exceptions from the parser are turned into broken rules on the "Rule" property.
 */
using System.Collections.Generic;
using Piglet.Lexer;
using Piglet.Parser;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.Sense.Common;
using Repository.Core.Validation.Common;
using Repository.Domain.Model;
using Repository.Domain.Validation;

namespace Repository.Core.Validation
{
    internal class SystemRuleValidatorExtended : SystemRuleValidator
    {
        private readonly IRuleParser _ruleParser;

        public SystemRuleValidatorExtended(IRuleParser ruleParser)
        {
            _ruleParser = ruleParser;
        }

        protected override IEnumerable<IBrokenRule> ValidatePersistence(SystemRule entity, ValidatorPersistenceOperation operation)
        {
            IEnumerable<IBrokenRule> base_brokenRules = base.ValidatePersistence(entity, operation);

            if (base_brokenRules != null)
            {
                foreach (IBrokenRule brokenRule in base_brokenRules)
                {
                    yield return brokenRule;
                }
            }

            // Subcategory must be empty unless Category is exactly "Generic", using case-sensitive
            // string equality.
            if (entity.Category != "Generic" && !string.IsNullOrEmpty(entity.Subcategory))
            {
                yield return new BrokenRule(entity, "Subcategory",
                    new LocalizedResource(() => global::Repository.Localization.QRS.repository_core_validation_systemrulevalidatorextended_subcategory_not_empty));
            }

            // At most one syntax rule is yielded, because the parser stops at its first exception.
            if (!TryValidateRuleSyntax(entity, out var rule))
            {
                yield return rule;
            }
        }

        /// <summary>
        /// The parse result is discarded; only whether Parse throws matters. Exceptions other than
        /// these two propagate to the caller.
        /// </summary>
        private bool TryValidateRuleSyntax(SystemRule entity, out BrokenRule brokenRule)
        {
            try
            {
                _ruleParser.Parse(entity.Rule);
                brokenRule = null;
                return true;
            }
            catch (LexerException e)
            {
                // The message receives the line number and the length of the offending line's
                // contents.
                brokenRule = new BrokenRule(entity, "Rule", new LocalizedResource(
                    () => global::Repository.Localization.QRS.repository_core_validation_systemrulevalidatorextended_illegal_character,
                    e.LineNumber, e.LineContents.Length));
                return false;
            }
            catch (ParseException e)
            {
                // The expected tokens are joined with commas, so ["a", "b"] becomes "a,b", and
                // that text is passed along with the token that was found.
                var expectedValues = string.Join(",", e.ExpectedTokens);
                brokenRule = new BrokenRule(entity, "Rule", new LocalizedResource(
                    () => global::Repository.Localization.QRS.repository_core_validation_systemrulevalidatorextended_validation_error,
                    expectedValues, e.FoundToken));
                return false;
            }
        }
    }
}
