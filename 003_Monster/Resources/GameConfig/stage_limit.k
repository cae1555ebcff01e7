ID	lv_min	gold_need	gold_need2	condition	stage_finish	name
1	1	0	0			
2	1	10000	10000			
3	1	0	0		5	
