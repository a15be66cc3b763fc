// Namespaces that the compiled order form imports from the _ViewImports.cshtml it was built with.
// Nothing in these files puts a type in them.
namespace AlvaLix.Models.AccountViewModels { }
namespace AlvaLix.Models.ManageViewModels { }
namespace AlvaLix.Models.Identity { }
namespace AlvaLix.Models.Lists { }
namespace AlvaLix.Models.Products { }
namespace AlvaLix.Models.Locations { }
namespace AlvaLix.Models.Orders { }
namespace AlvaLix.Models.AccountViewModel { }
namespace AlvaLix.Models.LocationViewModels { }
namespace AlvaLix.Models.OrderViewModels { }
namespace AlvaLix.Models.ListViewModels { }
namespace AlvaLix.Models.ManageViewModel { }
namespace AlvaLix.Models.ProductViewModels { }
