ID	name	desc	icon	phase	cls	price	max_count	tips	sort_num	skill	par	cost_diamond
101	金币		item_101	1	1		999999					
102	item102		item_102	2	1		999999					
103	item103		item_103	3	1		999999					
106	item106		item_106	3	1		999999		4			10
112	红包		item_112	4	1		999999					
301	item301		item_301	3	1	100	999999		6	301001		10
302	item302		item_302	3	1	100	999999		7	302001		10
303	item303		item_303	3	1	100	999999		8	303001		10
304	item304		item_304	3	1	100	999999		9	304001		10
305	item305		item_305	3	1	100	999999		10	305001		10
1101	小喇叭		item_1101	1	1		999999					
