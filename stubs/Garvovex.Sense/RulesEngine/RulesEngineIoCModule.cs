// Stand-in for the maker's Garvovex.RulesEngine.RulesEngineIoCModule: registers the rules engine services the
// repository resolves. IRulesEngineConfiguration and the resource object fetchers come from the host's modules;
// Func<IRuleRepository, IRuleEngine> is Autofac's generated factory over RuleEngine.
using Autofac;
using Garvovex.RulesEngine.Cache;
using Garvovex.RulesEngine.RuleParsing;
using Garvovex.RulesEngine.RuleParsing.Parsetree;

namespace Garvovex.RulesEngine
{
    public class RulesEngineIoCModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<RuleParser>().As<IRuleParser>().SingleInstance();
            builder.RegisterType<RuleCache>().As<IRuleCache>().SingleInstance();
            builder.RegisterType<CustomPropertyDefinitionCache>().As<ICustomPropertyDefinitionCache>().SingleInstance();
            builder.RegisterType<RuleRepository>().As<IRuleRepository>().SingleInstance();
            builder.RegisterType<RuleEngine>().As<IRuleEngine>();
            builder.RegisterType<RuleEngineBacktracker>().As<IRuleEngineBacktracker>().SingleInstance();
        }
    }
}
