// The floor page: boards come from the server in `boards`; the order form partial
// (Views/Order/_OrderForm) reads the data and methods below.
new Vue({
    el: '#app',
    data: {
        boards: boards,
        boardSelected: null,
        orderProducts: [],
        productFilter: '',
        productSelected: null
    },
    mounted: function () {
        var vm = this;
        $.getJSON('/api/Order/GetOrderProducts', function (data) {
            vm.orderProducts = data;
        });
    },
    methods: {
        selectBoard: function (board) {
            this.boardSelected = board;
            $('#orderFormModal').modal('show');
        },
        // A type is shown when its name or the name of one of its products matches.
        matchSearch: function (typeName, products, filter) {
            return typeName.indexOf(filter) >= 0 || products.some(function (product) {
                return product.name.toLowerCase().indexOf(filter) >= 0;
            });
        },
        matchTypeOrProduct: function (typeName, productName, filter) {
            return typeName.indexOf(filter) >= 0 || productName.indexOf(filter) >= 0;
        },
        selectProduct: function (id, event) {
            this.productSelected = id;
            this.$nextTick(function () {
                $(event.currentTarget).find('input').focus();
            });
        },
        saveOrderProducts: function () {
            var products = [];
            this.orderProducts.forEach(function (type) {
                type.products.forEach(function (product) {
                    if (product.units > 0) products.push({ id: product.id, units: Number(product.units) });
                });
            });

            $.ajax({
                url: '/api/Order/SaveOrderProducts',
                type: 'POST',
                contentType: 'application/json',
                data: JSON.stringify({ boardId: this.boardSelected.id, products: products })
            }).done(function () {
                alert('Orden guardada.');
                location.reload();
            }).fail(function (xhr) {
                alert(xhr.responseText);
            });
        }
    }
});
