ID	item_reward	des
1	1,112,100	
2	1,112,50	
3	1,112,33	
