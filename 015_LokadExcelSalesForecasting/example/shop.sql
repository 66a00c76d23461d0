-- A VirtueMart shop for ExcelHost: 3 products sold over the last 400 days (mysql -h127.0.0.1 -ulokad -plokad lokad < shop.sql)
DROP TABLE IF EXISTS jos_vm_order_item;
CREATE TABLE jos_vm_order_item (order_id INT, product_id INT, order_item_sku VARCHAR(64), order_item_name VARCHAR(64), product_quantity INT, cdate INT);
INSERT INTO jos_vm_order_item WITH RECURSIVE d(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM d WHERE n < 400)
	SELECT n, 1, 'A-1', 'Alpha', 2 + n % 7, UNIX_TIMESTAMP(CURRENT_DATE - INTERVAL n DAY + INTERVAL 10 HOUR) FROM d
	UNION ALL SELECT n, 2, 'B-2', 'Beta', 10 + 5 * (n DIV 30 % 3), UNIX_TIMESTAMP(CURRENT_DATE - INTERVAL n DAY + INTERVAL 11 HOUR) FROM d WHERE n % 2 = 0
	UNION ALL SELECT n, 3, 'G-3', 'Gamma', 1, UNIX_TIMESTAMP(CURRENT_DATE - INTERVAL n DAY + INTERVAL 12 HOUR) FROM d WHERE n % 5 = 0;
