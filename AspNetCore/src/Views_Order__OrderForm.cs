/*
 * Renders a Bootstrap modal dialog (id orderFormModal) that lists products grouped by type, so
 * that a user can set unit counts for the selected board's order. The view reads no model: its one
 * method writes fixed markup, and the markup carries Vue directives. Filtering, row selection and
 * saving therefore run in the browser against Vue state and methods named boardSelected,
 * orderProducts, productFilter, productSelected, matchSearch, matchTypeOrProduct, selectProduct
 * and saveOrderProducts. The header shows a heading built from boardSelected.identification when
 * the board has no order, and the order's name when it has one. The injected helper properties at
 * the end are filled before ExecuteAsync runs.
 */
#pragma checksum "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/Order/_OrderForm.cshtml" "{ff1816ec-aa5e-4d10-87f7-6f4963833460}" "4c4cc109573f3015f5a043598ef000f459acbafa"
#pragma warning disable 1591
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCore.Views_Order__OrderForm), @"mvc.1.0.view", @"/Views/Order/_OrderForm.cshtml")]

namespace AspNetCore
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#line 1 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix;

#line default
#line hidden
#line 1 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models;

#line default
#line hidden
#line 2 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.AccountViewModels;

#line default
#line hidden
#line 3 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.ManageViewModels;

#line default
#line hidden
#line 4 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.Identity;

#line default
#line hidden
#line 5 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.Lists;

#line default
#line hidden
#line 6 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.Products;

#line default
#line hidden
#line 7 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.Locations;

#line default
#line hidden
#line 8 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.Orders;

#line default
#line hidden
#line 9 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.AccountViewModel;

#line default
#line hidden
#line 10 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.LocationViewModels;

#line default
#line hidden
#line 11 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.OrderViewModels;

#line default
#line hidden
#line 12 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.ListViewModels;

#line default
#line hidden
#line 13 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.ManageViewModel;

#line default
#line hidden
#line 14 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using AlvaLix.Models.ProductViewModels;

#line default
#line hidden
#line 15 "/Users/galnefen/Documents/Repos/Orders-1/src/AlvaLix/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.TagHelpers;

#line default
#line hidden
    /// <summary>
    /// Each attribute pairs a SHA1 hash with a view path, one for this view and one for the shared
    /// imports file. The hosting layer can use them to tell which source text this class matches.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"4c4cc109573f3015f5a043598ef000f459acbafa", @"/Views/Order/_OrderForm.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA1", @"80f15906f2dcd87a4605bf36f83b00b233b2b252", @"/Views/_ViewImports.cshtml")]
    public class Views_Order__OrderForm : Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Only literal writes happen here, with no await, so the method completes synchronously
        /// and the 1998 warning is suppressed around it. No model or ViewData is read, so every
        /// request gets identical output.
        /// </summary>
        public override async Task ExecuteAsync()
        {
            // Opens a literal span at offset 0 that is 3305 characters long, which covers the
            // whole view as one block. EndContext below must close it.
            BeginContext(0, 3305, true);
            // The markup is one string split over four calls at arbitrary points, such as inside
            // id= or product.id. The pieces only form valid HTML when written in this order with
            // nothing between them. The boardSelected !== null test must come first so Vue never
            // reads .order of null. The loose == and != null also treat an undefined order as no order.
            WriteLiteral(
@"<div class=""modal"" id=""orderFormModal"" tabindex=""-1"" role=""dialog"" aria-labelledby=""orderFormModalLabel"" aria-hidden=""true"">
    <div class=""modal-dialog modal-lg"" role=""document"">
        <div class=""modal-content"">
            <div class=""modal-header"">
                <h5 class=""modal-title"" v-if=""boardSelected !== null && boardSelected.order == null"" id=""orderFormModalLabel"">Orden Mesa {{boardSelected.identification}}</h5>
                <h5 class=""modal-title"" v-if=""boardSelected !== null && boardSelected.order != null"" id=""orderFormModalLabel"">{{boardSelected.order.name}}</h5>
                <button type=""button"" class=""close"" data-dismiss=""modal"" aria-label=""Close"">
                    <span aria-hidden=""true"">&times;</span>
                </button>

            </div>
            <div class=""container"">
                <br />
                <label for=""productFilter"" class=""font-weight-bold"">Buscar &nbsp;</label>
                <input type=""text"" name=""productFilter"" v-model=""productFilter"" id=""");
            // This piece closes the filter input's id as orderProductFilter. It then builds one
            // card per product type, keyed by typeName, so each typeName must be unique. The
            // card's v-show passes lowercased copies of the type name and filter to matchSearch,
            // which makes the match case-insensitive. productFilter must hold a string, because
            // calling toLowerCase on null or undefined throws in JavaScript.
            WriteLiteral(
@"orderProductFilter"" autocomplete=""off""
                       class=""rounded"" />
            </div>
            <div class=""row modal-body scrollOverflowProductType"">
                <div class=""col-12 col-lg-6 col-xl-4 divProductType""
                     v-for=""(type, typeIndex) in orderProducts"" :key=""type.typeName""
                     v-show=""matchSearch(type.typeName.toLowerCase(), type.products, productFilter.toLowerCase())"">
                    <div class=""card typeCard"">
                        <div class=""card-header"">
                            <span class=""float-left font-weight-bold"">{{type.typeName}}</span>
                        </div>
                        <div class=""card-body productTypeCard"">
                            <table class=""table table-sm productTypeCardTable productTable"">
                                <tr class=""cursorPointer row container""  
                                    v-on:click=""selectProduct(product.id,$event)"" v-for=""(product, pIndex) in type.products"" :key=""p");
            // This piece starts inside the row's :key, so product.id is the key and should be
            // unique within a type. A click on a row passes the id and the DOM event to
            // selectProduct. The units input is bound to product.units and stays hidden unless
            // units is above zero or productSelected strictly equals this id. For example, a
            // product with units 0 shows the input only while it is the selected one, and a string
            // id never matches a numeric productSelected because === does not convert types.
            WriteLiteral(
@"roduct.id""
                                    v-show=""matchTypeOrProduct(type.typeName.toLowerCase(), product.name.toLowerCase(), productFilter.toLowerCase())"">
                                    <td class=""col-9 col-md-9 col-sm-9"">
                                        {{product.name}}
                                    </td>
                                    <td class=""col-3 col-md-3 col-sm-3"">
                                        <input type=""number"" min=""0"" max=""50"" class=""col-12 col-md-12 form-control-sm rounded""
                                               v-show=""product.units > 0 || productSelected === product.id"" name=""units"" v-model=""product.units"" />
                                    </td>
                                </tr>
                            </table>
                        </div>
                    </div>
                </div>
            </div>
            <div class=""modal-footer"" id=""orderFormFooter"">
                <button type=""button"" id=""cancelOrderButton"" clas");
            // This last piece is a regular escaped string rather than a verbatim one, so \n and \"
            // here produce the same newline and quote characters as the raw text in the earlier
            // pieces. Cancel closes the modal through data-dismiss. Guardar calls
            // saveOrderProducts on click.
            WriteLiteral("s=\"btn btn-sm btn-link\" data-dismiss=\"modal\">Cancelar</button>\n                <button type=\"submit\" class=\"btn btn-sm btn-success\" v-on:click=\"saveOrderProducts()\">Guardar</button>\n            </div>\n        </div>\n    </div>\n</div>\n");
            // Coming after the fourth write, this closes the span so that it covers all four
            // pieces together.
            EndContext();
        }
        #pragma warning restore 1998
        /// <summary>
        /// RazorInject marks each of these properties to be filled from dependency injection when
        /// the page is activated. The private setter means only that activation assigns them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        /// <summary>
        /// Url resolves routes and content paths relative to the current request.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        /// <summary>
        /// Component invokes view components by name from within the view.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        /// <summary>
        /// Json serializes values to JSON text for embedding in the page.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        /// <summary>
        /// Html is typed over dynamic, matching the page's dynamic model type.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
