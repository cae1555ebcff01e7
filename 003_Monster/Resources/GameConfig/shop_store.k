ID	name	item_id	num	flag	item_num	day_stock	day_buying_time	life_buying_time	vip_lvl	icon	des
8101	红包	112	100	1	1					store_112	
8201	金币	101	100	2	1000					store_101	
