// Namespaces that files of the first commit import but whose types this library does not use.
// Each holds one internal marker so that the using directives resolve.
namespace BravoNor.BackendCommunication.Data { internal static class NamespaceMarker { } }
namespace BravoNor.Core.Components { internal static class NamespaceMarker { } }
namespace BravoNor.Core.Networking { internal static class NamespaceMarker { } }
namespace BravoNor.Core.Providers { internal static class NamespaceMarker { } }
namespace BravoNor.Core.Scripts { internal static class NamespaceMarker { } }
namespace BravoNor.Core.Simulation { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Actions { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Effects.EntityQuery { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.EntityQueries { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Fragments { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.General.Interfaces { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Interfaces { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Layouts { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.LogicCore { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Player { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Resources { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Scripts { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Settings { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Systems { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.Utilities.Exceptions { internal static class NamespaceMarker { } }
namespace BravoNor.Engine.ValueProviders { internal static class NamespaceMarker { } }
namespace BravoNor.Internal.MessageBus { internal static class NamespaceMarker { } }
namespace BravoNor.Multiplayer.StateMachine { internal static class NamespaceMarker { } }
