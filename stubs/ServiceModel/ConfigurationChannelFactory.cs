// Stand-in for System.ServiceModel.Configuration.ConfigurationChannelFactory<TChannel>, which Mono's WCF
// does not have. It is declared in the global namespace so that 003's ConfigurableChannelCreator binds to it
// without a change to that file. It reads the named client endpoint and its binding from the given
// configuration and builds the channel factory with them.
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;

public class ConfigurationChannelFactory<TChannel> : ChannelFactory<TChannel>
{
    public ConfigurationChannelFactory(string endpointConfigurationName, Configuration configuration, EndpointAddress remoteAddress)
        : base(CreateBinding(FindEndpoint(endpointConfigurationName, configuration), configuration),
               remoteAddress ?? new EndpointAddress(FindEndpoint(endpointConfigurationName, configuration).Address))
    {
    }

    private static ChannelEndpointElement FindEndpoint(string name, Configuration configuration)
    {
        var group = ServiceModelSectionGroup.GetSectionGroup(configuration);
        if (group != null)
        {
            foreach (ChannelEndpointElement endpoint in group.Client.Endpoints)
            {
                if (endpoint.Name == name)
                {
                    return endpoint;
                }
            }
        }
        throw new InvalidOperationException("Could not find endpoint element with name '" + name + "' in " + configuration.FilePath);
    }

    private static Binding CreateBinding(ChannelEndpointElement endpoint, Configuration configuration)
    {
        var collection = ServiceModelSectionGroup.GetSectionGroup(configuration).Bindings[endpoint.Binding];
        if (collection == null)
        {
            throw new InvalidOperationException("Unknown binding '" + endpoint.Binding + "'");
        }
        var binding = (Binding)Activator.CreateInstance(collection.BindingType);
        foreach (IBindingConfigurationElement element in collection.ConfiguredBindings)
        {
            if (element.Name == endpoint.BindingConfiguration)
            {
                element.ApplyConfiguration(binding);
            }
        }
        return binding;
    }
}
