// Namespaces that src/ imports but needs no type from.
namespace Fenratro.Data.TableData { }
namespace Fenratro.Event { }
namespace Fenratro.FSM { }
namespace Fenratro.Flow.Action { }
namespace Fenratro.Gallery { }
namespace Fenratro.Graphic { }
namespace Fenratro.Interface { }
namespace Fenratro.Localization { }
namespace Fenratro.Logging { }
namespace Fenratro.Manager { }
namespace Fenratro.Pipeline.TableObject { }
namespace Fenratro.UI.Animation { }
namespace Fenratro.Utility.Components { }
